/*
 * Switches its own object off delay seconds after it starts.
 */
using UnityEngine;

public sealed class DelayedDeactivate : MonoBehaviour
{
	public float delay = 1.0f;
	
	void Start()
	{
		Invoke("Deactivate", delay);
	}
	
	void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
