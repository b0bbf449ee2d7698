using UnityEngine;

/// <summary>
/// D-pad navigation between controls. The active control moves the focus to its neighbour on
/// up/down/left/right and clicks itself on "OK".
/// </summary>
public class JoystickNav : MonoBehaviour
{
	public JoystickNav Up;
	public JoystickNav Down;
	public JoystickNav Left;
	public JoystickNav Right;
	// tried in turn when Up is hidden
	public JoystickNav AltUp;
	public JoystickNav Alt2Up;

	private bool _active;

	public void Activate() {
		JoystickNav previous = scVars.scLastActiveControl;
		if(previous != null && previous != this) {
			previous.Deactivate();
		}
		scVars.scLastActiveControl = this;
		_active = true;

		TweenScale twHighlight = GetComponent<TweenScale>();
		if(twHighlight != null) {
			twHighlight.PlayForward();
		}
	}

	public void Deactivate() {
		_active = false;

		TweenScale twHighlight = GetComponent<TweenScale>();
		if(twHighlight != null) {
			twHighlight.Play(false);
		}
	}

	void Update() {
		if(!_active || !InputCtrl.IsInFocusedWindow(transform)) {
			return;
		}

		if(InputCtrl.GetButtonDown("OK")) {
			InputCtrl.Consume("OK");
			gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		else if(InputCtrl.GetButtonDown("up")) {
			JoystickNav target = Shown(Up);
			if(target == null) {
				target = Shown(AltUp);
			}
			if(target == null) {
				target = Shown(Alt2Up);
			}
			MoveTo("up", target);
		}
		else if(InputCtrl.GetButtonDown("down")) {
			MoveTo("down", Shown(Down));
		}
		else if(InputCtrl.GetButtonDown("left")) {
			MoveTo("left", Shown(Left));
		}
		else if(InputCtrl.GetButtonDown("right")) {
			MoveTo("right", Shown(Right));
		}
	}

	private void MoveTo(string button, JoystickNav target) {
		// the press is used up here, so the new focus does not move again this frame
		InputCtrl.Consume(button);
		if(target != null) {
			target.Activate();
		}
	}

	private static JoystickNav Shown(JoystickNav nav) {
		if(nav != null && nav.gameObject.activeInHierarchy) {
			return nav;
		}
		return null;
	}
}
