using UnityEngine;

/// <summary>
/// Button: on click plays its sound and sends its function name up to the screen;
/// while pressed it shows the pressed sprite.
/// </summary>
public class ButtonBase : MonoBehaviour
{
	// public so buttons set up in prefabs keep them
	public string _functionName;
	public string _spriteName;
	public string _spriteNamePress;
	public string _sfx;

	protected UISprite _sprite;

	protected virtual void Start() {
		_sprite = GetComponent<UISprite>();
	}

	void OnClick() {
		if(!string.IsNullOrEmpty(_sfx)) {
			SoundManager.PlaySfx(_sfx);
		}
		if(!string.IsNullOrEmpty(_functionName)) {
			SendMessageUpwards(_functionName, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnPress(bool isPressed) {
		if(_sprite == null) {
			return;
		}
		string spriteName = isPressed ? _spriteNamePress : _spriteName;
		if(!string.IsNullOrEmpty(spriteName)) {
			_sprite.spriteName = spriteName;
		}
	}
}
