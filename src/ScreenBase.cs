using System;
using UnityEngine;

/// <summary>
/// Base of every screen. Navigation goes through the UIController.
/// </summary>
public abstract class ScreenBase : MonoBehaviour
{
	protected void MoveForward(string whereTo) {
		UIController.GetInstance().MoveForward(whereTo);
	}

	protected void MoveBackward() {
		UIController.GetInstance().MoveBackward();
	}

	protected Controller GetController() {
		return Controller.GetInstance();
	}

	// screens that care override this; UIController shows the popup itself
	public virtual void OnNetworkError(string reason, Action callback) {
	}
}
