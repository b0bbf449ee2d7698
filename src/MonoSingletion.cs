using UnityEngine;

/// <summary>
/// Singleton behaviour: the one in the scene, or a new persistent object holding it.
/// </summary>
public class MonoSingletion<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType<T>();
				if(_instance == null) {
					GameObject go = new GameObject(typeof(T).Name);
					_instance = go.AddComponent<T>();
					DontDestroyOnLoad(go);
				}
			}
			return _instance;
		}
	}
}
