using UnityEngine;

/// <summary>
/// Buy button of the store panels; its type picks the button's sprites.
/// </summary>
public class ButtonPopup : ButtonBase
{
	public enum ButtonType {
		GREEN
	}

	public void SetType(ButtonType type) {
		_spriteName = "btn_" + type.ToString().ToLowerInvariant();
		_spriteNamePress = _spriteName + "_press";

		UISprite sprite = GetComponent<UISprite>();
		if(sprite != null) {
			sprite.spriteName = _spriteName;
		}
	}
}
