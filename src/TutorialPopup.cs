using UnityEngine;

/// <summary>
/// The tutorial popup ("Tutorial Move" prefab). The page text for a tutorial name is the
/// Localization key STR_ + the name in capitals with '_' for blanks, e.g. STR_TUTORIAL_MOVE.
/// </summary>
public class TutorialPopup : MonoBehaviour
{
	public UILabel lbText;

	public void StartTutorial(string tutorialName)
	{
		lbText.text = Localization.Get("STR_" + tutorialName.ToUpper().Replace(' ', '_'));
		InputCtrl.PushWindowFocus(transform);
		InputCtrl.backPressedEvent += ActionClose;
	}

	public void ActionClose()
	{
		InputCtrl.PopWindowFocus(transform);
		InputCtrl.backPressedEvent -= ActionClose;
		SoundManager.PlaySfx("UI/SFX/Select");
		UIController.GetInstance().UnloadTutorial();
	}

	void OnDestroy()
	{
		InputCtrl.PopWindowFocus(transform);
		InputCtrl.backPressedEvent -= ActionClose;
	}
}
