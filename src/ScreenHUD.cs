using UnityEngine;

/// <summary>
/// The in-game HUD: score, time, diamonds, gold, the pause button, one button per power-up and a
/// shop button that opens the store over the game.
/// </summary>
public class ScreenHUD : MonoBehaviour
{
	public static bool isGold = false;			// premium changed while playing: refresh lbGold
	public static bool isSecondShop = false;	// the store is open over the HUD
	public static bool isHUDShow = false;		// the store over the HUD closed: show the HUD again
	public static bool isHUDShow_1 = false;		// the HUD is hidden for that store

	public GameObject goPanel;
	public UILabel lbScore;
	public UILabel lbTime;
	public UILabel lbDiamonds;
	public UILabel lbGold;
	public GameObject goScore2x;				// shown while Score2x runs
	public GameObject goDPad;

	public GameObject goStopTime;
	public UILabel lbStopTime;
	public GameObject goScore2xButton;
	public UILabel lbScore2x;
	public GameObject goDynamite;
	public UILabel lbDynamite;
	public GameObject goFreeFloat;
	public UILabel lbFreeFloat;

	public TokenBubble tokenBubble;

	private Inventory _inventory;

	void Start()
	{
		_inventory = GameObject.Find("/Inventory").GetComponent<Inventory>();
		lbGold.text = _inventory.GetItemCount(TileId.Premium).ToString();
		InputCtrl.backPressedEvent += ActionPause;
	}

	void OnDestroy()
	{
		InputCtrl.backPressedEvent -= ActionPause;
		InputCtrl.backPressedEvent -= ActionEndFreeFloat;
	}

	void Update()
	{
		GameController game = GameController.GetInstance();
		lbScore.text = game.GetScore().ToString();
		lbTime.text = Mathf.CeilToInt(game.GetTimeLeft()).ToString();
		lbDiamonds.text = game.GetDiamonds().ToString() + "/" + game.GetDiamondsNeeded().ToString();
		goScore2x.SetActive(game.Score2xActive());

		ShowPowerUp(TileId.StopTime, goStopTime, lbStopTime);
		ShowPowerUp(TileId.Score2x, goScore2xButton, lbScore2x);
		ShowPowerUp(TileId.Dynamite, goDynamite, lbDynamite);
		ShowPowerUp(TileId.FreeFloat, goFreeFloat, lbFreeFloat);

		if (isGold)
		{
			isGold = false;
			lbGold.text = _inventory.GetItemCount(TileId.Premium).ToString();
		}

		if (isHUDShow)
		{
			isHUDShow = false;
			goPanel.SetActive(true);
			lbGold.text = _inventory.GetItemCount(TileId.Premium).ToString();
			Controller.GetInstance().ResumeTime();
		}

		// only a press that pauses is taken, so the pause screen's own Update resumes on the next one
		if (CanAct() && InputCtrl.GetButtonDown("Pause"))
		{
			InputCtrl.Consume("Pause");
			ActionPause();
		}
	}

	private void ShowPowerUp(TileId id, GameObject button, UILabel count)
	{
		int items = _inventory.GetItemCount(id);
		button.SetActive(items > 0 || GameController.GetInstance().GetPowerUpManager().IsAvailable(id));
		count.text = items.ToString();
	}

	private bool CanAct()
	{
		return UIController.GetInstance().InGame() && UIController.GetInstance().CanPause() && !isHUDShow_1;
	}

	public void ActionPause()
	{
		if (CanAct())
		{
			SoundManager.PlaySfx("UI/SFX/Select");
			UIController.GetInstance().Pause();
		}
	}

	public void ActionStopTime()
	{
		UsePowerUp(TileId.StopTime);
	}

	public void ActionScore2x()
	{
		UsePowerUp(TileId.Score2x);
	}

	public void ActionDynamite()
	{
		UsePowerUp(TileId.Dynamite);
	}

	public void ActionFreeFloat()
	{
		if (UsePowerUp(TileId.FreeFloat))
		{
			// the freefloat screen has no buttons of its own: back ends it
			InputCtrl.backPressedEvent += ActionEndFreeFloat;
		}
	}

	public void ActionEndFreeFloat()
	{
		InputCtrl.backPressedEvent -= ActionEndFreeFloat;
		GameController.GetInstance().EndFreeFloat();
	}

	private bool UsePowerUp(TileId id)
	{
		if (CanAct() && GameController.GetInstance().UsePowerUp(id))
		{
			SoundManager.PlaySfx("UI/SFX/Select");
			return true;
		}
		SoundManager.PlaySfx("UI/SFX/Locked");
		return false;
	}

	public void ActionShop()
	{
		if (CanAct())
		{
			SoundManager.PlaySfx("UI/SFX/Select");
			isSecondShop = true;
			isHUDShow_1 = true;
			goPanel.SetActive(false);
			Controller.GetInstance().PauseTime();
			UIController.GetInstance().LoadScreen("Store Screen");
		}
	}

	public void ShowTokenBubble(Vector2 position, int count)
	{
		tokenBubble.Number.text = count.ToString();
		tokenBubble.SetPosition(position);
	}

	public void SetupForVirtualDPadControls(bool dpadOnLeft)
	{
		goDPad.SetActive(true);
		UIController.FlipWidget(goDPad.GetComponent<UIWidget>(), dpadOnLeft);
	}

	public void SetupForSlideControls(bool dpadOnLeft)
	{
		goDPad.SetActive(false);
	}
}
