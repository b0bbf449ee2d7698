using UnityEngine;

/// <summary>
/// Opens the store for premium currency; the store starts on its cash tab.
/// </summary>
public class BuyGoldPopup : MonoBehaviour
{
	public void ShowBuyGoldPopup()
	{
		SoundManager.PlaySfx("UI/SFX/Select");
		UIController.GetInstance().MoveForward("store");
	}
}
