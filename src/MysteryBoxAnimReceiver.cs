/*
 * Relays two events upward: each method logs a marker line and then calls SendMessageUpwards, so
 * OnBoxOnStage or OnBoxExited runs on this GameObject and its ancestors.
 */
using UnityEngine;

public class MysteryBoxAnimReceiver : MonoBehaviour {

	public MysteryBoxAnimReceiver() {}
	
	public void BoxOnStage() {
	    Debug.Log("----------------------------BoxOnStage--------------------------------------------");
	    SendMessageUpwards("OnBoxOnStage");
	}
	
	public void BoxExited() {
	    Debug.Log("----------------------------BoxExited--------------------------------------------");
	    SendMessageUpwards("OnBoxExited");
	}
}
