/*
 * Destroys its own object delay seconds after it starts.
 */
using UnityEngine;

public sealed class DelayedDestroy : MonoBehaviour
{
	public float delay = 1.0f;
	
	void Start()
	{
		Destroy(this.gameObject, delay);
	}
}
