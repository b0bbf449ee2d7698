/*
 * Runs one real-money store entry. SetItem fills the labels and preview and decides whether a
 * single-purchase cave entry is already owned. ActionSelectItem maps the entry id to a numbered
 * AndroidManager call and records that number in scVars. Rewards come later: Update polls static
 * scVars flags raised elsewhere. The matching Buy method then clears its flag, adds items through
 * the Inventory found in Start, and calls BuySucceedsScreen.
 */
using UnityEngine;

public sealed class StorePanel : MonoBehaviour
{
	public UILabel		Name;
	public UILabel		Description;
	public UILabel		Price;
	public UITexture	Preview;
	public UITexture	PreviewCave;
	public UILabel		OptionalLabel;
	public UIWidget		OptionalBanner;
	
	public GameObject	goButtonBuy;
	public GameObject	goFrameNormal;
	public GameObject	goFramePurchased;
	
	/// <summary>
	/// Kept so OnDestroy can unload whichever texture SetItem loaded; each SetItem call fills only
	/// one of the two.
	/// </summary>
	private Texture2D	_texture 		= null;
	private Texture2D	_textureCave 	= null;

	private string		_mtxId;
	private bool 		_singlePurchase;
	private bool 		_purchased;

	private bool _iscave	= false;
	
	public Transform StaminaCount;
	
	private Inventory InventoryConnect;
	
	/// <summary>
	/// Set by BuyVIP; because it is static, every panel shares the same value.
	/// </summary>
	public static bool  getVip = false;
	
	private void Awake()
	{
		_texture = null;
	}
	
	/// <summary>
	/// Unity runs Start before the first Update, so the Buy methods reached from Update find
	/// InventoryConnect assigned, provided an object exists at /Inventory.
	/// </summary>
	private void Start()
	{
		//===获取程序==================
		InventoryConnect = GameObject.Find ("/Inventory").GetComponent<Inventory> ();
	}

	/// <summary>
	/// Each Buy method clears its flag before granting, so each raise of a flag pays out once. When
	/// several panels are live, only the first whose Update runs in that frame sees the flag set.
	/// Several flags raised together are all handled in the same frame.
	/// </summary>
	private void Update()
	{
		
		if (scVars.isBuyOk) {
			BuySix();
			Debug.Log ("==========isBuyOk======="+scVars.isBuyOk);
		}
		if (scVars.isShiYuanBuyOk) {
			BuyTen();
			Debug.Log ("==========isBuyOk======="+scVars.isShiYuanBuyOk);
		}
		if (scVars.isShiWuBuyOk) {
			BuyShiWu();
			Debug.Log ("==========isBuyOk======="+scVars.isShiWuBuyOk);
		}
		if (scVars.isErShiBuyOk) {
			BuyErShi();
			Debug.Log ("==========isBuyOk======="+scVars.isErShiBuyOk);
		}
		if (scVars.isSanShiBuyOk) {
			BuySanShi();
			Debug.Log ("==========isBuyOk======="+scVars.isSanShiBuyOk);
		}
		if (scVars.IsBuySixYuanGift) {
			BuySixYuanGift();
			Debug.Log ("==========isBuyOk======="+scVars.IsBuySixYuanGift);
		}
		if (scVars.isCZLBBuyOk) {
			BuyCZLB();
			Debug.Log ("==========isBuyOk======="+scVars.isCZLBBuyOk);
		}
		if (scVars.isVIPBuyOk) {
			BuyVIP();
			Debug.Log ("==========isBuyOk======="+scVars.isVIPBuyOk);
		}
	}
	
	/// <summary>
	/// The widget is cleared before the asset is unloaded so it no longer references the unloaded
	/// texture.
	/// </summary>
	private void OnDestroy()
	{
		if (_texture != null)
		{
			Preview.mainTexture = null;
			Resources.UnloadAsset(_texture);
			_texture = null;
		}
		if (_textureCave != null)
		{
			PreviewCave.mainTexture = null;
			Resources.UnloadAsset(_textureCave);
			_textureCave = null;
		}
	}

//	=================玩家购买金币-道具等==============
	public void SetItem (	string mtxId, string name, string description, string file, string optional,
	                           float price,  float value, bool singlePurchase,bool iscave)
	{
		// An entry counts as owned only if it is single-purchase, a cave, and WorldsInfo reports
		// its id purchased. Since owned implies single-purchase, buyable is just the negation of
		// purchased.
		_iscave = iscave;
		bool purchased = false;
		if (singlePurchase && iscave && WorldsInfo.IsPurchased (mtxId)) {
			purchased = true;
		}
		
		// Frames always reset to the buyable look here; in this class the sold-out frame is set
		// only by PurchaseSucceedsDelegate.
		goButtonBuy.SetActive (true);
		goFrameNormal.SetActive (true);
		goFramePurchased.SetActive (false);
		
		bool buyable = !(singlePurchase && purchased);
		_singlePurchase = singlePurchase;
		_purchased = purchased;
		_mtxId = mtxId;
		Name.text = Localization.Get (name);
		Description.text = Localization.Get (description);
		if (buyable) {
			Price.GetComponentInParent<ButtonPopup> ().SetType (ButtonPopup.ButtonType.GREEN);
			Price.text = "购买";
		}
		
		// The literal string "null" counts as no banner. A value of zero or more fills the
		// localized format, e.g. value 25 replaces {0} with 25; a negative value shows the
		// localized text as is.
		if (optional != null && "null" != optional) {
			if (value >= 0f) {
				OptionalLabel.text = string.Format (Localization.Get (optional), value.ToString ());
			} else {
				OptionalLabel.text = Localization.Get (optional);
			}
			OptionalBanner.gameObject.SetActive (true);
		} else {
			OptionalBanner.gameObject.SetActive (false);
		}


		if (iscave) {
			Preview.gameObject.SetActive (false);
			PreviewCave.gameObject.SetActive (true);
			_textureCave = Resources.Load ("Caves/UD/" + file, typeof(Texture2D)) as Texture2D;
			PreviewCave.mainTexture = _textureCave;
		} else {
			Preview.gameObject.SetActive (true);
			PreviewCave.gameObject.SetActive (false);
			_texture = Resources.Load ("UI/Preview/UD/" + file, typeof(Texture2D)) as Texture2D;
			// Only CZLB and VIPLB get a fixed rectangle; every other entry keeps the widget's
			// current one.
			if ("CZLB" == mtxId)
			{
				Preview.GetComponent<UIWidget>().SetRect(-125,-140,250,290);
			}
			else if("VIPLB" == mtxId)
			{
				Preview.GetComponent<UIWidget>().SetRect(-151,-140,310,300);
			}
			Preview.mainTexture = _texture;
		}
	}

//	=================点击道具下面的购买按钮，点击购买==============
	public void ActionSelectItem()
	{
		/*	支付	*/
			Debug.Log ("ActionSelectItem+=========================");
		// Nothing is granted here; the reward arrives later through a scVars flag handled in
		// Update. An owned entry stops at this check with the locked sound.
		if (_purchased)
		{
			/*	已购买	*/
			SoundManager.PlaySfx("UI/SFX/Locked");
			return	;
		}

		
		// Each known id saves a name to scVars.buyName and to PlayerPrefs, calls GetJavaFunc, and
		// sets scVars.payNumb to the same number it passed, e.g. Currency_200 uses 1. An unknown
		// id does none of this but still plays the select sound.
		switch (_mtxId)
		{
		case "CZLB":	//超值礼包
			
			scVars.payNumb = 6;
			
			AndroidManager .GetInstance().GetJavaFunc(6);
			
			scVars.buyName = "20yuanCJLB";
			PlayerPrefs.SetString ("buyName",scVars.buyName);
			break;
		case "VIPLB":	//超值礼包
			
			scVars.buyName = "SixYuanGift";
			PlayerPrefs.SetString("buyName",scVars.buyName);
			AndroidManager.GetInstance().GetJavaFunc(12);
			scVars.payNumb = 12;
			break;
		case "Currency_60":
			
			scVars.buyName = "6yuanHJ";
			PlayerPrefs.SetString("buyName",scVars.buyName);
			
			AndroidManager.GetInstance().GetJavaFunc(0);
			scVars.payNumb = 0;
			break;
			
		case "Currency_200":
			scVars.buyName = "10yuanHJ";
			PlayerPrefs.SetString("buyName",scVars.buyName);
			
			AndroidManager.GetInstance().GetJavaFunc(1);
			scVars.payNumb = 1;
			break;
			
		case "Currency_450":
			scVars.buyName = "15yuanHJ";
			PlayerPrefs.SetString("buyName",scVars.buyName);
			
			AndroidManager.GetInstance().GetJavaFunc(2);
			scVars.payNumb = 2;
			break;
			
		case "Currency_1250":
			scVars.payNumb = 3;
			scVars.buyName = "20yuanHJ";
			PlayerPrefs.SetString("buyName",scVars.buyName);
			
			AndroidManager.GetInstance().GetJavaFunc(3);
			
			break;
		case "Currency_2750":
			scVars.buyName = "30yuanHJ";
			PlayerPrefs.SetString("buyName",scVars.buyName);
			
			AndroidManager.GetInstance().GetJavaFunc(4);
			scVars.payNumb = 4;
			break;
		case "Currency_4500":
			scVars.buyName = "30yuanVIPLB";
			PlayerPrefs.SetString("buyName",scVars.buyName);
			
			AndroidManager.GetInstance().GetJavaFunc(5);
			scVars.payNumb = 5;
			Debug.Log ("Currency_4500+=============30yuanVIPLB============");
			break;
		}	
		SoundManager.PlaySfx("UI/SFX/Select");
	}
	
	private void BuyCZLB()
	{
		// Clearing the flag first stops the next frame's Update from granting the pack again.
		// PlayerPrefs.Save then writes the preferences to disk after the grant.
		scVars.isCZLBBuyOk = false;
		///	需要玩家交易的道具金额，道具类型，道具名称，数量，价格
		Umeng.GA.Pay(20,Umeng.GA.PaySource.YDMG,"chaozhilibao",1,0);
		
		InventoryConnect.AddItem(TileId.StopTime, 2);
		InventoryConnect.AddItem(TileId.Score2x, 2);
		InventoryConnect.AddItem(TileId.Dynamite, 3);
		InventoryConnect.AddItem(TileId.FreeFloat, 3);
		
		InventoryConnect.AddItem(TileId.Premium, 100);
		
		PlayerPrefs.Save();
		
		BuySucceedsScreen ();
	}
	private void BuySixYuanGift()
	{
		scVars.IsBuySixYuanGift = false;
		///	需要玩家交易的道具金额，道具类型，道具名称，数量，价格
		Umeng.GA.Pay(6,Umeng.GA.PaySource.YDMG,"6yuanlibao",1,0);
		
		InventoryConnect.AddItem(TileId.StopTime, 1);
		InventoryConnect.AddItem(TileId.Score2x, 1);
		InventoryConnect.AddItem(TileId.Dynamite, 2);
		InventoryConnect.AddItem(TileId.FreeFloat, 1);
		
		// GetInt gives 0 for a missing key, so a stored stamina of 12 becomes 42, and no key at
		// all becomes 30.
		PlayerPrefs.SetInt("_Stamina", PlayerPrefs.GetInt("_Stamina")+30);
		
		PlayerPrefs.Save();
		
		BuySucceedsScreen ();
	}
	private void BuyVIP()
	{
		scVars.isVIPBuyOk = false;
		// Raises the stored stamina cap to 123. Unlike the other grants, this one makes no
		// Umeng.GA.Pay call.
		PlayerPrefs.SetInt("StaminaMax", 123);
		getVip = true;  
		
		InventoryConnect.AddItem(TileId.StopTime, 3);
		InventoryConnect.AddItem(TileId.Score2x, 3);
		InventoryConnect.AddItem(TileId.Dynamite, 5);
		InventoryConnect.AddItem(TileId.FreeFloat, 3);
		
		InventoryConnect.AddItem(TileId.Premium, 100);
		
		PlayerPrefs.Save();
		
		BuySucceedsScreen ();
	}
	
	private void BuySix()
	{
		// BuySix and the next four grants share one shape: clear the flag, call Umeng.GA.Pay, add
		// Premium to the inventory, and add the same amount to the _Premium preference. For
		// example, a stored 100 becomes 160 here.
		scVars.isBuyOk = false;
		Umeng.GA.Pay(6,Umeng.GA.PaySource.YDMG,60);
		InventoryConnect.AddItem(TileId.Premium, 60);
		PlayerPrefs.SetInt("_Premium", PlayerPrefs.GetInt("_Premium")+60);
		BuySucceedsScreen ();
	}
	private void BuyTen()
	{
		scVars.isShiYuanBuyOk = false;
		Umeng.GA.Pay(10,Umeng.GA.PaySource.YDMG,1088);
		InventoryConnect.AddItem(TileId.Premium, 1088);
		PlayerPrefs.SetInt("_Premium", PlayerPrefs.GetInt("_Premium")+1088);
		BuySucceedsScreen ();
	}
	private void BuyShiWu()
	{
		
		scVars.isShiWuBuyOk = false;
		Umeng.GA.Pay(15,Umeng.GA.PaySource.YDMG,180);
		InventoryConnect.AddItem(TileId.Premium, 180);
		PlayerPrefs.SetInt("_Premium", PlayerPrefs.GetInt("_Premium")+180);
		BuySucceedsScreen ();
	}
	
	private void BuyErShi()
	{
		
		scVars.isErShiBuyOk = false;
		Umeng.GA.Pay(20,Umeng.GA.PaySource.YDMG,1688);
		InventoryConnect.AddItem(TileId.Premium, 1688);
		PlayerPrefs.SetInt("_Premium", PlayerPrefs.GetInt("_Premium")+1688);
		BuySucceedsScreen ();
	}
	
	private void BuySanShi()
	{
		scVars.isSanShiBuyOk = false;
		Umeng.GA.Pay(30,Umeng.GA.PaySource.YDMG,400);
		InventoryConnect.AddItem(TileId.Premium, 400);
		PlayerPrefs.SetInt("_Premium", PlayerPrefs.GetInt("_Premium")+400);
		BuySucceedsScreen ();
	}
	
	private void BuySucceedsScreen ()
	{
		Debug.Log("-----------------------------BuySucceedsScreen======================");
		// DontRequireReceiver keeps SendMessageUpwards from logging an error when no object up the
		// hierarchy handles RefreshPrices.
		UIRoot.Broadcast ("OnUpdateInventory");
		UIController.GetInstance ().LoadPopup ("STR_TRANSACTION", "STR_PURCHASE_SUCCESSFUL", "STR_OK", null, null, true);
		SendMessageUpwards ("RefreshPrices", gameObject, SendMessageOptions.DontRequireReceiver);
	}
	
	private void ExitOnNetError (bool bResult)
	{
		if (!bResult) {
			scVars.bNetworkErrorPopupVisible = false;
			UIController.GetInstance ().MoveForward ("title");
		}
	}
	
	private void PurchaseSucceedsDelegate ()
	{
		// Both handlers are removed on either outcome, so one result is handled once. A freshly
		// built delegate removes the earlier one because C# delegates compare equal by target and
		// method.
		StoreKitListener.purchaseFailsEvent -= new StoreKitListener.PurchaseFailsDelegate (this.PurchaseFailsDelegate);
		StoreKitListener.purchaseSucceedsEvent -= new StoreKitListener.PurchaseSucceedsDelegate (this.PurchaseSucceedsDelegate);
		UIController.GetInstance ().UnloadMTX ();
		UIController.GetInstance ().LoadPopup ("STR_TRANSACTION", "STR_PURCHASE_SUCCESSFUL", "STR_OK", null, new GenPop.GenPopCallback (this.ClosePopup), true);
		UIRoot.Broadcast ("OnUpdateInventory");
		if (this._singlePurchase) {
			this._purchased = true;
			this.SetAsSoldOut ();
		}
	}
	
	private void ClosePopup (bool bResult)
	{
	}
	
	private void PurchaseFailsDelegate (bool cancelled, string error)
	{
		StoreKitListener.purchaseFailsEvent -= new StoreKitListener.PurchaseFailsDelegate (this.PurchaseFailsDelegate);
		StoreKitListener.purchaseSucceedsEvent -= new StoreKitListener.PurchaseSucceedsDelegate (this.PurchaseSucceedsDelegate);
		UIController.GetInstance ().UnloadMTX ();
		if (error != null) {
			// A non-null error overrides the passed flag: text containing cancel in any letter
			// case counts as cancelled, e.g. "User Cancelled". Text such as "timeout" sets the
			// flag to false.
			cancelled = error.ToLowerInvariant ().Contains ("cancel");
		}
		if (cancelled) {
			UIController.GetInstance ().LoadPopup ("STR_TRANSACTION", "STR_PURCHASE_CANCELLED", "STR_OK", null, new GenPop.GenPopCallback (this.ClosePopup), true);
		} else {
			string text = Localization.Get ("STR_PURCHASE_ERROR");
			if (error != null) {
				text = text + "\n" + error;
			}
			UIController.GetInstance ().LoadPopup (Localization.Get ("STR_TRANSACTION"), text, Localization.Get ("STR_OK"), null, new GenPop.GenPopCallback (this.ClosePopup), false);
		}
	}
	
	public void SetPrice (string mtxId, string price)
	{
		// The id match ignores case, so currency_60 matches Currency_60.
		if (!this._purchased && mtxId.ToLowerInvariant () == this._mtxId.ToLowerInvariant ()) {
			this.Price.text = "购买";
		}
	}
	
	private void SetAsSoldOut ()
	{
		this.goButtonBuy.SetActive (false);
		this.goFrameNormal.SetActive (false);
		this.goFramePurchased.SetActive (true);
	}
}
