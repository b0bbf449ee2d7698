/*
 * Runs one store entry paid with the in-game Premium item. SetItem parses price and quantity, and
 * marks a cave entry owned when PlayerPrefs holds the id followed by ".unlocked". ActionSelectItem
 * compares the player's Premium count with the price. If there is enough, the entry id decides
 * what is granted before Premium is consumed and a success popup shows. If not, ScreenStore's
 * GenPopup shows for one second, then ActionBack11 hides it and calls ScreenStore.Gold.
 */
using UnityEngine;

public sealed class StorePanelGold : MonoBehaviour
{
	public UILabel		Name;
	public UILabel		Description;
	public UILabel		Price;// 当可购买时的金额
	public UILabel		PriceDisabled;
	public UITexture	Preview;
	public UITexture	PreviewCave;
	public UILabel		OptionalLabel;
	public UIWidget		OptionalBanner;
	
	public GameObject	goButtonBuy;
	public GameObject	goFrameNormal;
	public GameObject	goFramePurchased;
	
	public UISprite   	btEnabled;
	public UISprite   	btDisabled;
	
	private Texture2D	_texture 		= null;
	private Texture2D	_textureCave 	= null;

	private string		_mtxId 		= string.Empty;
	/// <summary>
	/// Holds -1 until SetItem parses the real price.
	/// </summary>
	private int	 		_price 		= -1;
	private int	   		_quantity;
	private bool		_purchased;

	public UILabel StaminaCount;
	
	private GameObject GenPopup;
	/// <summary>
	/// Assigned in ActionSelectItem and read by ActionBack11 when its delayed Invoke fires.
	/// </summary>
	private ScreenStore screenStore;
	void OnDestroy ()
	{
		// The widget is cleared before the asset is unloaded so it no longer references the
		// unloaded texture.
		if (_texture != null) {
			Preview.mainTexture = null;
			Resources.UnloadAsset (_texture);
			_texture = null;
		}
		if (_textureCave != null) {
			PreviewCave.mainTexture = null;
			Resources.UnloadAsset (_textureCave);
			_textureCave = null;
		}
	}

//	===============由元宝购买道具-creat-调用========仓库显示按钮============
	public void SetItem (	string 		mtxId, 
	                     	string 		name, 
	                     	string 		description,
	                     	string 		file, 
	                     	string 		price, 
	                    	string 		quantity, 
	                     	string 		optional,
	                     	string  	value,
	                     	bool		iscave,
	                     	bool 		bUseQuant)
	{
		_mtxId = mtxId;
		// int.Parse throws FormatException on non-numeric text, so price and quantity must be
		// plain integers, e.g. "160" becomes 160.
		_price = int.Parse (price);
		_quantity = int.Parse (quantity);
		Name.text = Localization.Get (name);
		if (bUseQuant) {
			// With bUseQuant, a quantity of "5" gives "5 " followed by the localized description.
			Description.text = quantity + " " + Localization.Get (description);
		} else {
			Description.text = Localization.Get (description);
		}

		_purchased = false;
			
		// Only cave entries can start owned, and only the key's presence is checked, not its
		// value.
		if (iscave && PlayerPrefs.HasKey(mtxId + ".unlocked"))
			_purchased = true;
			
		goButtonBuy.SetActive (true);
		goFrameNormal.SetActive (true);
		goFramePurchased.SetActive (false);


		// An owned entry shows the sold-out frame and leaves both price labels untouched.
		if (_purchased) {
			SetAsSoldOut ();
			OptionalBanner.gameObject.SetActive (false);
			btDisabled.gameObject.SetActive (false);
		} else {//没有购买道具时显示元宝购买价格
			Price.GetComponentInParent<ButtonPopup> ().SetType (ButtonPopup.ButtonType.GREEN);
			
			Price.text = price;
			PriceDisabled.text = price;
			
			btDisabled.gameObject.SetActive (false);
			
			// Null, empty and the literal "null" all mean no banner. value must parse as a float,
			// yet the raw string is what gets formatted: "25" fills {0} with 25, "-1" shows the
			// text unformatted, and non-numeric text throws.
			if (null != optional && string.Empty != optional && "null" != optional) {
				
				if (0 <= float.Parse(value)) {
					OptionalLabel.text = string.Format (Localization.Get (optional), value);
				} else {
					OptionalLabel.text = Localization.Get (optional);
				}
				OptionalBanner.gameObject.SetActive (true);
			} else {
				OptionalBanner.gameObject.SetActive (false);
			}
		}


		
		// iscave picks both the visible widget and the Resources folder the texture is loaded
		// from.
		if (iscave) {
			Preview.gameObject.SetActive (false);
			PreviewCave.gameObject.SetActive (true);
			_textureCave = Resources.Load ("Caves/UD/" + file, typeof(Texture2D)) as Texture2D;
			PreviewCave.mainTexture = _textureCave;
		} else {
			Preview.gameObject.SetActive (true);
			PreviewCave.gameObject.SetActive (false);
			_texture = Resources.Load ("UI/Preview/UD/" + file, typeof(Texture2D)) as Texture2D;
			Preview.mainTexture = _texture;
		}
	}

	public void RefreshPrice (int iCoins)
	{
	}
	
	private void SetAsSoldOut ()
	{
		goButtonBuy.SetActive (false);
		btDisabled.gameObject.SetActive (false);
		goFrameNormal.SetActive (false);
		goFramePurchased.SetActive (true);
		_purchased = true;
	}

//	=================点击元宝支付==============
	public void ActionSelectItem ()
	{
		// Both objects are looked up by name on every tap. A count equal to the price is enough,
		// e.g. 160 Premium buys a 160 entry and leaves 0.
		screenStore = GameObject.Find ("Store Screen(Clone)").GetComponent<ScreenStore>();
		Inventory _inventory = GameObject.Find ("/Inventory").GetComponent<Inventory> ();
		int	iPremiumCount = _inventory.GetItemCount (TileId.Premium);
		
		if (iPremiumCount >= _price) {//元宝足够支付
			SoundManager.PlaySfx ("UI/SFX/Select");
			switch (_mtxId) {
			// Each pack case adds _quantity of each of five items and then consumes the price.
			// Here the third Umeng.GA.Use argument is a fixed number, while the world unlocks
			// below pass _price.
			case "Pack_Starter"://超值礼包
				Debug.Log ("----------------------------------------Umeng----------------------over-------------------------");
				Umeng.GA.Use("onelibao",1,160);
				_inventory.AddItem (TileId.StopTime, _quantity);//停时器道具
				_inventory.AddItem (TileId.Score2x, _quantity);//分数加成道具
				_inventory.AddItem (TileId.Dynamite, _quantity);//炸药道具
				_inventory.AddItem (TileId.FreeFloat, _quantity);//放大镜道具
				_inventory.AddItem (TileId.Token_Purchase, _quantity);//宝箱道具
				_inventory.ConsumeItem (TileId.Premium, _price);//令牌道具
				PlayerPrefs.Save();
				break;
			case "Pack_Large"://超值礼包
				Debug.Log ("----------------------------------------Umeng---------------------over--------------------------");
				Umeng.GA.Use("twolibao",1,400);
				_inventory.AddItem (TileId.StopTime, _quantity);
				_inventory.AddItem (TileId.Score2x, _quantity);
				_inventory.AddItem (TileId.Dynamite, _quantity);
				_inventory.AddItem (TileId.FreeFloat, _quantity);
				_inventory.AddItem (TileId.Token_Purchase, _quantity);
				_inventory.ConsumeItem (TileId.Premium, _price);
				PlayerPrefs.Save();
				break;
				
			case "Chest_Small"://宝箱
				Debug.Log ("----------------------------------------Umeng-----------------------over------------------------");
				Umeng.GA.Use("baoxiang",1,50);
				_inventory.AddItem (TileId.Token_Purchase, _quantity);
				_inventory.ConsumeItem (TileId.Premium, _price);
				PlayerPrefs.Save();
				break;
			case "Chest_Large"://宝箱
				Debug.Log ("----------------------------------------Umeng---------------------over--------------------------");
				Umeng.GA.Use("baoxiang2",1,190);
				_inventory.AddItem (TileId.Token_Purchase, _quantity);
				_inventory.ConsumeItem (TileId.Premium, _price);
				break;
				
			case "Dynamites"://炸药
				Debug.Log ("----------------------------------------Umeng---------------------over--------------------------");
				Umeng.GA.Use("zhayao",1,50);
				_inventory.AddItem (TileId.Dynamite, _quantity);
				_inventory.ConsumeItem (TileId.Premium, _price);
				break;
			case "FreeFloats"://放大镜
				Debug.Log ("----------------------------------------Umeng----------------------over-------------------------");
				Umeng.GA.Use("fangdajing",1,50);
				_inventory.AddItem (TileId.FreeFloat, _quantity);
				_inventory.ConsumeItem (TileId.Premium, _price);
				break;
				
			case "Freezes"://冻结
				Debug.Log ("----------------------------------------Umeng---------------------------over--------------------");
				Umeng.GA.Use("lengdong",1,50);
				_inventory.AddItem (TileId.StopTime, _quantity);
				_inventory.ConsumeItem (TileId.Premium, _price);
				break;
			case "ScoreX2s"://分数加成
				Debug.Log ("----------------------------------------Umeng--------------------------over---------------------");
				Umeng.GA.Use("fenshujiacheng",1,50);
				_inventory.AddItem (TileId.Score2x, _quantity);
				_inventory.ConsumeItem (TileId.Premium, _price);
				break;
			// Each world entry unlocks its id through WorldsInfo, consumes the price, and calls
			// SetAsSoldOut, which hides the buy button so this panel cannot sell it again.
			case "BoulderMountain"://石头人	(世界地图解锁)
				WorldsInfo.Unlock(_mtxId);
				Debug.Log ("----------------------------------------Umeng-----------------------over------------------------");
				Umeng.GA.Use("BoulderMountain",1,_price);
				_inventory.ConsumeItem (TileId.Premium, _price);
				SetAsSoldOut ();
				break;
			case "JapaneseGarden"://忍者人	(世界地图解锁)木人
				Debug.Log ("----------------------------------------Umeng---------------------over--------------------------");
				WorldsInfo.Unlock(_mtxId);
				Umeng.GA.Use("JapaneseGarden",1,_price);
				_inventory.ConsumeItem (TileId.Premium, _price);
				SetAsSoldOut ();
				break;
				
			case "BigStoneDragon"://石头人	(世界地图解锁)
				Debug.Log ("----------------------------------------Umeng----------------------over-------------------------");
				WorldsInfo.Unlock(_mtxId);
				_inventory.ConsumeItem (TileId.Premium, _price);
				Umeng.GA.Use("BigStoneDragon",1,_price);
				SetAsSoldOut ();
				break;
			
			case"MineAllMine"://木人
				Debug.Log ("----------------------------------------Umeng--------------------over---------------------------");
				WorldsInfo.Unlock(_mtxId);
				_inventory.ConsumeItem (TileId.Premium, _price);
				Umeng.GA.Use("MineAllMine",1,_price);
				SetAsSoldOut ();
				break;
				
			case "OniDemons"://木人
				Debug.Log ("----------------------------------------Umeng---------------------over--------------------------");
				WorldsInfo.Unlock(_mtxId);
				_inventory.ConsumeItem (TileId.Premium, _price);
				Umeng.GA.Use("OniDemons",1,_price);
				SetAsSoldOut ();
				break;
			case "Halloween"://木人
				Debug.Log ("----------------------------------------Umeng---------------------over--------------------------");
				WorldsInfo.Unlock(_mtxId);
				_inventory.ConsumeItem (TileId.Premium, _price);
				Umeng.GA.Use("Halloween",1,_price);
				SetAsSoldOut ();
				break;
			case "Boo"://木人
				Debug.Log ("----------------------------------------Umeng---------------------over--------------------------");
				WorldsInfo.Unlock(_mtxId);
				_inventory.ConsumeItem (TileId.Premium, _price);
				Umeng.GA.Use("Boo",1,_price);
				SetAsSoldOut ();
				break;
				
			// An unknown id grants and consumes nothing, yet the success popup and refresh below
			// still run.
			default:
				break;
			}

			UIRoot.Broadcast ("OnUpdateInventory");
			UIController.GetInstance ().LoadPopup ("STR_TRANSACTION", "STR_PURCHASE_SUCCESSFUL", "STR_OK", null, null, true);
			SendMessageUpwards ("RefreshPrices", gameObject, SendMessageOptions.DontRequireReceiver);
		} 
		else //元宝金额达不到金额时可以调到元宝金额界面
		{
			// When Premium falls short, the locked sound plays and ActionBack11 is scheduled one
			// second later through Invoke to hide the popup and call Gold.
			SoundManager.PlaySfx ("UI/SFX/Locked");
			
			screenStore.GenPopup.SetActive(true);//专属弹框节点
			Invoke("ActionBack11",1f);
		}
	}
	/// <summary>
	/// Relies on screenStore being set by the ActionSelectItem call that scheduled this method.
	/// </summary>
	void ActionBack11()
	{
		screenStore.GenPopup.SetActive(false);//专属弹框节点
		screenStore.Gold();
	}
	private void ExitOnNetError (bool bResult)
	{
		// A true result clears the network-error flag and moves forward to "title".
		if (bResult) {
			scVars.bNetworkErrorPopupVisible = false;
			UIController.GetInstance ().MoveForward ("title");
		}
	}
}
