using UnityEngine;

/// <summary>
/// General popup: title, message and one or two buttons. Either answer calls the callback
/// (yes = true, no or back = false) and closes the popup. It holds the window focus while open.
/// </summary>
public class GenPop : MonoBehaviour
{
	public delegate void GenPopCallback(bool result);

	public UILabel lbTitle;
	public UILabel lbMessage;
	public UILabel lbYes;
	public UILabel lbNo;
	public GameObject goNo;

	private GenPopCallback _callback;

	void Awake() {
		InputCtrl.PushWindowFocus(transform);
		InputCtrl.backPressedEvent += ActionNo;
	}

	void OnDestroy() {
		InputCtrl.backPressedEvent -= ActionNo;
		InputCtrl.PopWindowFocus(transform);
	}

	public void SetPopup(string title, string message, string yes, string no, bool bLocalize) {
		if(bLocalize) {
			title = Localization.Get(title);
			message = Localization.Get(message);
			yes = Localization.Get(yes);
		}
		lbTitle.text = title;
		lbMessage.text = message;
		lbYes.text = yes;

		// no "no" text: a single-button popup
		if(no == null) {
			goNo.SetActive(false);
		}
		else {
			lbNo.text = bLocalize ? Localization.Get(no) : no;
		}
	}

	public void SetCallback(GenPopCallback cb) {
		_callback = cb;
	}

	private void ActionYes() {
		Answer(true);
	}

	private void ActionNo() {
		Answer(false);
	}

	private void Answer(bool result) {
		GenPopCallback cb = _callback;
		// answered once only
		_callback = null;
		if(cb != null) {
			cb(result);
		}
		Destroy(gameObject);
	}
}
