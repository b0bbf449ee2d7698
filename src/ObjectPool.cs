using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of effect objects (prefabs under DE_Default/VFX/). An effect goes back to the pool by being
/// deactivated, as DelayedDeactivate does.
/// </summary>
public class ObjectPool : MonoBehaviour
{
	public static ObjectPool Instance;

	private Dictionary<string, List<GameObject>> _pooled = new Dictionary<string, List<GameObject>>();

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// An inactive pooled instance made active again, else a new one unless onlyPooled.
	/// </summary>
	public GameObject GetObjectForType(string prefabName, bool onlyPooled)
	{
		if (!_pooled.ContainsKey(prefabName))
		{
			_pooled[prefabName] = new List<GameObject>();
		}
		List<GameObject> list = _pooled[prefabName];
		list.RemoveAll(delegate(GameObject go) { return go == null; });

		for (int i = 0; i < list.Count; i++)
		{
			if (!list[i].activeSelf)
			{
				list[i].SetActive(true);
				// DelayedDeactivate only acts in its first Start, so a reused object is timed here
				DelayedDeactivate timer = list[i].GetComponent<DelayedDeactivate>();
				if (timer != null)
				{
					StartCoroutine(DeactivateAfter(list[i], timer.delay));
				}
				return list[i];
			}
		}

		if (onlyPooled)
		{
			return null;
		}
		GameObject prefab = Resources.Load("DE_Default/VFX/" + prefabName, typeof(GameObject)) as GameObject;
		GameObject obj = Instantiate(prefab);
		obj.transform.parent = transform;
		list.Add(obj);
		return obj;
	}

	private IEnumerator DeactivateAfter(GameObject obj, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (obj != null)
		{
			obj.SetActive(false);
		}
	}
}
