/*
 * On start, switches every object in the first list on and then every object in the second list
 * off.
 */
using UnityEngine;

public sealed class AlwaysOn : MonoBehaviour
{
	public GameObject[]	ActivateObjects;
	public GameObject[]	DeactivateObjects;
	void Start()
	{
		for (int i = 0; i < ActivateObjects.Length; i++)
		{
			ActivateObjects[i].SetActive(true);
		}
		for (int i = 0; i < DeactivateObjects.Length; i++)
		{
			DeactivateObjects[i].SetActive(false);
		}
	}
}
