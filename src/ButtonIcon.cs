using UnityEngine;

/// <summary>
/// Button with an icon on it (e.g. the options' sound and music switches).
/// </summary>
public class ButtonIcon : ButtonBase
{
	public UISprite spIcon;

	public void OverrideIcon(string spriteName) {
		spIcon.spriteName = spriteName;
	}
}
