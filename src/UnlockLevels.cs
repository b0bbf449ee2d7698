/*
 * A button that sets its action name, sprites and cancel sound when it starts.
 */
using UnityEngine;

public class UnlockLevels : ButtonBase 
{

	protected override void Start()
	{
		base.Start();

		_functionName = "ActionUnlockLevelsX";

		_spriteName = "btn_x";
		_spriteNamePress = "btn_x_press";

		_sfx = "UI/SFX/Cancel";
	}
}
