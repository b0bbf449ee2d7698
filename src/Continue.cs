using UnityEngine;

/// <summary>
/// Offered on dying or running out of time: continue for premium (else the gold panel opens),
/// restart, quit to level select, or the store.
/// </summary>
public class Continue : MonoBehaviour
{
	public static bool LoadingScreen = false;	// a payment is being waited for
	public static bool _isShowClose = false;	// the store was opened from here: its back goes to level select
	public static bool _isShow = false;			// the store over the HUD closed

	public int premiumCost = 20;
	public bool killed;							// set on the prefab before it is instantiated
	public UILabel lbTitle;
	public UILabel lbCost;
	public UILabel lbPremium;

	private Inventory _inventory;

	/// <summary>
	/// True when the player was killed with time left, false when time ran out.
	/// </summary>
	public void SetCauseOfDeath(bool bKilled)
	{
		killed = bKilled;
	}

	void Start()
	{
		_inventory = GameObject.Find("/Inventory").GetComponent<Inventory>();
		lbTitle.text = Localization.Get(killed ? "STR_CONTINUE_KILLED" : "STR_CONTINUE_OUT_OF_TIME");
		lbCost.text = premiumCost.ToString();
		lbPremium.text = _inventory.GetItemCount(TileId.Premium).ToString();
		InputCtrl.backPressedEvent += ActionQuit;
	}

	void OnDestroy()
	{
		InputCtrl.backPressedEvent -= ActionQuit;
	}

	void Update()
	{
		// the "Reborn" purchase pays for the continue
		if (scVars.isBuyReborn)
		{
			scVars.isBuyReborn = false;
			UIController.GetInstance().MoveForward("continue");
		}
	}

	public void ActionContinue()
	{
		if (_inventory.GetItemCount(TileId.Premium) >= premiumCost)
		{
			SoundManager.PlaySfx("UI/SFX/Select");
			_inventory.ConsumeItem(TileId.Premium, premiumCost);
			PlayerPrefs.Save();
			ScreenHUD.isGold = true;
			UIController.GetInstance().MoveForward("continue");
		}
		else
		{
			SoundManager.PlaySfx("UI/SFX/Locked");
			UIController.isCoin = true;
		}
	}

	public void ActionRestart()
	{
		SoundManager.PlaySfx("UI/SFX/Select");
		UIController.GetInstance().MoveForward("restart");
	}

	public void ActionQuit()
	{
		SoundManager.PlaySfx("UI/SFX/Cancel");
		UIController.GetInstance().FadeToBlack(StartQuit);
	}

	public void StartQuit()
	{
		UIController.GetInstance().MoveForward("quit");
	}

	public void ActionStore()
	{
		SoundManager.PlaySfx("UI/SFX/Select");
		_isShowClose = true;
		UIController.GetInstance().LoadScreen("Store Screen");
	}
}
