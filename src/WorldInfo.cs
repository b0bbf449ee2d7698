/*
 * Shows a world's info popup opened from a world panel. SetWorld fills the title, picture and
 * message and chooses which buttons appear. ActionBuyWorld spends premium currency to unlock the
 * world, or otherwise sends the player to the store. Awake pushes window focus, and Start hooks
 * the back button and finds the inventory, so a purchase needs Start to have run. Both close paths
 * return focus and unload the popup.
 */
using UnityEngine;

public sealed class WorldInfo : MonoBehaviour, IWorldInfo
{
	public UILabel MessageWithButton;
	public UILabel Title;
	public GameObject UnlockNow;
	public UILabel UnlockNowText;
	public GameObject goExitButton;
	public GameObject goOKButton;
	public GameObject goGreyButton;
	public GameObject goLastButton;
	public UILabel lbGreyBtnText;
	
	public UIWidget UnlockProgress;
	public UILabel UnlockCount;
	public UISprite UnlockCharm;
	public UITexture Character;
	
	CaveInfo _info;
	IWorldPanel _target;
	int _price;
	public BuyGoldPopup ByGoldConnect;
	Inventory InventoryConnect;
	/// <summary>
	/// Holds the lastLocked argument, not locked.
	/// </summary>
	public bool	_locked;
	public GameObject GenPopup;
	/// <summary>
	/// Static, so the purchase flag is seen by every screen and survives this popup.
	/// </summary>
	public static bool isBuyScreen = false;

	private void Start()
	{
		InputCtrl.backPressedEvent += ActionCloseWorldInfo;
		InventoryConnect = GameObject.Find("/Inventory").GetComponent<Inventory>();
	}

	void Awake()
	{
		InputCtrl.PushWindowFocus(transform);
	}
	
	public void SetWorld(CaveInfo info, bool locked, bool lastLocked, string charmToUnlock, int required, int collected, IWorldPanel target)
	{
		Debug.Log("=============SetWorld=======1211111======");
		_locked = lastLocked;
		_target = target;
		_info = info;
		Debug.Log("=========lastLocked========="+lastLocked+"=====locked====="+locked+"========");
		// Reparents the popup under the world select screen, which is found by object name.
		transform.parent =  GameObject.Find("WorldSelect Screen(Clone)").transform;
		Title.text = Localization.Get(_info.displayName);
		
		if (_info.charImage != null)
		{
			Character.mainTexture = Resources.Load("DE_Default/Tutorial/UD/"+_info.charImage, typeof(Texture2D)) as Texture2D;
		}
		
		if (locked)	//THE WORLD IS LOCKED
		{
			Debug.Log("=============locked=============");
			scCSV kStoreDataCSV = new scCSV();
			kStoreDataCSV.LoadCSVFromResource("store_data", true);
			for (int i = 0; i < kStoreDataCSV.Length(); i++)
			{
				// The first CSV row whose id equals the world's name sets the price. With no
				// match, or when the world is unlocked, _price keeps its earlier value, 0 by
				// default.
				if (kStoreDataCSV.Get(i, "id") == _info.name)
				{
					_price = kStoreDataCSV.GetInt(i, "price");
					break;
				}
			}
			MessageWithButton.text = Localization.Get(_info.infoText);
			goGreyButton.SetActive (false);
			goLastButton.SetActive (false);
			goExitButton.SetActive (true);
			goOKButton.SetActive (false);
			// The unlock and grey buttons share one text: the localized prefix, a space and the
			// price, e.g. a price of 300 ends in " 300".
			UnlockNowText.text = Localization.Get("STR_UNLOCK_EARLY")+" "+_price.ToString();
			lbGreyBtnText.text = UnlockNowText.text;
		}
		else	//THE WORLD IS NOT LOCKED, BUT IS NOT UNLOCKED YET
		{
			MessageWithButton.text = Localization.Get(_info.infoText);
			UnlockNow.SetActive(false);
			goExitButton.SetActive (false);
			goLastButton.SetActive (false);
			goOKButton.SetActive (true);
		}

		// With lastLocked set, any world other than the three named ones shows only the last
		// button, overriding either branch above.
		if(_locked)
		{
			if(_info.displayName!="STR_HALLOWEEN" && _info.displayName!="STR_BOO" && _info.displayName!="STR_TUTORIAL_CAVE")
			{
				UnlockNow.SetActive(false);
				goExitButton.SetActive (false);
				goOKButton.SetActive (false);
				goLastButton.SetActive (true);
			}
		}

	}
	
	
	void ActionCloseWorldInfo()
	{
		// Any exception thrown while closing is logged here.
		try 
		{
			// The popup is only closed while its transform still exists.
			if (null != transform)
			{
				InputCtrl.PopWindowFocus(transform);
				
				UIController.GetInstance().UnloadWorldInfo();
				
			}
		} 
		catch (System.Exception e)
		{
			Debug.LogException(e);
		}
	}	
	
	public void ActionBuyWorld()	// Called by button
	{
		Debug.Log("-------------------------------ActionBuyWorld--------解锁成功---------------------------------");
		int gold = InventoryConnect.GetItemCount(TileId.Premium);
		// Example: with 500 gold and a price of 300, the world is unlocked, 300 is consumed, the
		// panel target is switched to unlocked, and the name and preview are stored for the
		// unlocked screen.
		if ( gold >= _price) 	// Already have enough gold for this world
		{
			Debug.Log("--------------------------------------------Umeng--------------------over-----------------------------");
			// Records an analytics event for the purchase.
			Umeng.GA.Use("kaiqiguanqia",1,50);	
			WorldsInfo.Unlock(_info.name);
			InventoryConnect.ConsumeItem(TileId.Premium, _price);
			UnlockNow.SetActive(false);
			goExitButton.SetActive (false);
			goOKButton.SetActive (true);
			UIRoot.Broadcast("OnUpdateInventory");
			isBuyScreen = true;
			_target.Unlock();
			scVars.sWorldUnlockedName = _info.displayName;
			scVars.sWorldUnlockedImage = _info.preview;
			OnPopupClose(true);

			// Tell panel level select to show the new world unlocked
			SendMessageUpwards("OnNewWorldUnlocked", gameObject, SendMessageOptions.DontRequireReceiver);
			
		}		
		else
		{
			SoundManager.PlaySfx("UI/SFX/Locked");
			GenPopup.SetActive (true);
			// After one second, ActionBack11 hides the popup and moves to the store screen.
			Invoke("ActionBack11",1f);
		}
	}


	void ActionBack11()
	{
		GenPopup.SetActive (false);
		UIController.GetInstance ().MoveForward ("store");
	}

	public void OnPopupClose(bool bResult)
	{
		Debug.Log("OnPopupClose=============");
		InputCtrl.PopWindowFocus(transform);
		InputCtrl.backPressedEvent -= ActionCloseWorldInfo;
		// Frees the character picture that SetWorld loaded before the popup is unloaded.
		Resources.UnloadAsset(Character.mainTexture);

		UIController.GetInstance().UnloadWorldInfo();
	}
	
	public void OnGoldMessageClose(bool bResult)
	{
		// The gold popup opens only when the message was accepted.
		if (bResult)
		{
			StoreKitListener.sCurrentTrackingScreen = "WorldSel";
			ByGoldConnect.ShowBuyGoldPopup();
		}
	}
	


	/// <summary>
	/// Removing a handler that OnPopupClose already removed does nothing, so unhooking twice is
	/// harmless.
	/// </summary>
	void OnDestroy()
	{
		InputCtrl.backPressedEvent -= ActionCloseWorldInfo;
	}
}
