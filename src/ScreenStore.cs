/*
 * Builds a horizontally scrolling store of product cards from the "store_data" CSV. Gold shows
 * rows 0–7 through the cash prefab and Prop shows rows 9–16 through the gold prefab, and each
 * build chains the cards' joystick neighbors left and right and up to the back control. Start
 * loads the data, builds the first set, subscribes to the StoreKitListener price events and
 * requests prices under a 10-second unscaled timeout that Update counts down. A price reply, a
 * failure or the timeout unsubscribes both handlers and unloads the MTX UI. The list builders,
 * arrow navigation and price updates all share _panels, iMaxPanel and iCurrentPanel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class ScreenStore: ScreenBase {
  public UIGrid ScrollContent;
  public UIScrollView ScrollView;
  public UIScrollBar ScrollCtrl;
  public UISprite Scrim;
  public UISprite LeftArrow;
  public UISprite RightArrow;
  public JoystickNav navBack;

  private GameObject _prefabGold;
  private GameObject _prefabCash;
  /// <summary>
  /// Sized once in Start to the CSV row count; each list build overwrites entries from index 0, and
  /// iMaxPanel says how many of them belong to the current set.
  /// </summary>
  private GameObject[] _panels;
  private int iCurrentPanel;
  private int iMaxPanel;
  /// <summary>
  /// Card indices of the "Chest_Small" and "Dynamites" rows, set only while Prop builds its list,
  /// so they stay 0 until Prop has run.
  /// </summary>
  private int iPositionChest;
  private int iPositionPowerup;
  /// <summary>
  /// Seconds left before the price request counts as failed; 0 means no request is pending.
  /// </summary>
  private float fMTXTimeout;
  private scCSV clStoreData;
  public GameObject gold1Btn;
  public GameObject gold2Btn;
  public GameObject prop1Btn;
  public GameObject prop2Btn;
	
  /// <summary>
  /// Set by ActionStaminaStore and not cleared in this class, so taps after the first are ignored
  /// for this screen's lifetime.
  /// </summary>
  private bool bLockInput;

  public GameObject GenPopup;
  
  private Transform buyVIP;
  private Transform vipLabel;
  private GameObject vipPanel;

  /// <summary>
  /// Auto-scroll target in scroll-bar units (0 to 1); the step is one card's share of that range.
  /// </summary>
  private float fNavAutoScrollTarget;
  private float fNavAutoScrollStep;
  private bool bNavAutoScrollEnabled;
  
  void Start() {
    Debug.Log("ScreenStore----------------------------------------------isloading-------------------------");

    clStoreData = new scCSV();
    clStoreData.LoadCSVFromResource("store_data", true);

    _prefabGold = Resources.Load("UI/Prefabs/Store Container Gold", typeof(GameObject)) as GameObject;
    _prefabCash = Resources.Load("UI/Prefabs/Store Container", typeof(GameObject)) as GameObject;
    // The row count is only known after the CSV loads, which is why the load comes first.
    _panels = new GameObject[clStoreData.Length()] ;
    Gold();
    Debug.Log("500000--------------------------------------------------------");

    // The MTX UI loaded here is unloaded by PricesReceivedEvent, PricesRequestFailed or the
    // no-second-shop branch of ActionBack.
    if(StoreKitListener.IsImplemented()) {
      UIController.GetInstance().LoadMTX();
    }
    StoreKitListener.priceListSucceedsEvent += PricesReceivedEvent;
    StoreKitListener.priceListFailsEvent += PricesRequestFailed;

    // Armed before the request so a reply that never comes still ends the wait; Update counts this
    // down.
    fMTXTimeout = 10;

    StoreKitListener.GetPrices();

    // Starting the target at the current bar value keeps Update's glide from moving anything
    // before an arrow is pressed.
    fNavAutoScrollTarget = ScrollView.horizontalScrollBar.value;

    // Removed again in OnDestroy and in CleanupAndMoveForward.
    InputCtrl.backPressedEvent += ActionBack;

    StoreKitListener.sCurrentTrackingScreen = "Shop";
    Debug.Log(_panels[1] + "----------------------------------------------isloading-------------------------");
    SetVIPButtonClose();
  }

  /// <summary>
  /// Acts only when the card at index 1 (stored by Gold) is active and the StaminaMax pref equals
  /// 123: it disables the buy button's collider, dims it to 0.7 alpha and replaces its price label
  /// with a fixed string. It is called from Start, Gold and Update, the last when StorePanel.getVip
  /// is raised.
  /// </summary>
  private void SetVIPButtonClose(){
	if(vipPanel.activeSelf && PlayerPrefs.GetInt("StaminaMax") == 123){
		buyVIP = vipPanel.transform.Find("Sprite - Buy");
		Debug.Log(buyVIP+"----------------------------------------------isloading-------------------------");
		buyVIP.GetComponent<BoxCollider>().enabled = false;
		buyVIP.GetComponent<UISprite>().alpha = 0.7f;
		
		vipLabel = buyVIP.transform.FindChild("Label - Price");
		vipLabel.GetComponent<UILabel>().text = "已购买";
	}  
  }
  
  public void Gold()
  {
    Debug.Log("Gold...........--------------------------------------------------");
    // clearList
    List<Transform> children = new List<Transform>();
    // Every existing card under the grid is gathered and destroyed before the new set is added.
    foreach (Transform item in ScrollContent.transform)
    {
        children.Add(item);
    }

    for (int c = 0; c < children.Count; c++)
    {
        Destroy(children[c].gameObject);
    }

    // The scrim is shown only while the game is paused.
    Scrim.enabled = UIController.GetInstance().InPause();

    ScrollContent.Reposition();
    ScrollView.ResetPosition();
    // Tab buttons swap with the view: here gold1 and prop2 are hidden and gold2 and prop1 shown,
    // and Prop does the reverse.
    gold1Btn.SetActive(false);
    prop2Btn.SetActive(false);
    gold2Btn.SetActive(true);
    prop1Btn.SetActive(true);
    iMaxPanel = clStoreData.Length();
    
    int iCount;
    int i = 0;
    // CSV row iCount becomes panel i; both start at 0, so rows 0–7 map onto panels 0–7 and
    // iMaxPanel ends at 8.
    for(iCount = 0; iCount < 8; iCount++){
      _panels[i] = AddCashItem(clStoreData.Get(iCount, "id"), 
                                clStoreData.Get(iCount, "localized_text"),
                                clStoreData.Get(iCount, "preview_image"),
                                clStoreData.Get(iCount, "banner_text"), 
                                clStoreData.GetFloat(iCount, "price"), 
                                clStoreData.GetFloat(iCount, "banner_value"), 
                                clStoreData.GetBool(iCount, "buy_once"), 
                                clStoreData.GetBool(iCount, "is_cave"));
								
	  // Panel 1 is kept as vipPanel, which SetVIPButtonClose reads.
	  if (i == 1) {
		  vipPanel = _panels[i];
	  }
	  i++;
    }
	SetVIPButtonClose();
    iMaxPanel = i;
    // Set positioning of neighbors in slider
    navBack.Down = _panels[0].GetComponent<JoystickNav>();

    // Every card's Up leads back; Left and Right link neighbours, so with 8 cards card 0 has no
    // Left and card 7 no Right.
    for(int j=0;j<iMaxPanel; ++j) {
      _panels[j].GetComponent<JoystickNav>().Up = navBack;

      if(0<j) {
        _panels[j].GetComponent<JoystickNav>().Left = _panels[j-1].GetComponent<JoystickNav>();
      }
      if(iMaxPanel-1>j) {
        _panels[j].GetComponent<JoystickNav>().Right = _panels[j+1].GetComponent<JoystickNav>();
      }
    }


    // Are we coming from a purchase and need'to calculate the
    // focus point of the UI?
    int iReposition = scVars.iRepositionShopForProduct;
    // A request set elsewhere (1 = chest card, 2 = powerup card) jumps the bar straight to that
    // card and is cleared so it applies once. Example: iPositionChest 2 with 8 cards gives a value
    // of 2/7 ≈ 0.286.
    if(0<iReposition) {
      scVars.iRepositionShopForProduct=0;
      UIScrollBar kSB = (UIScrollBar)ScrollView.horizontalScrollBar;
      if(1==iReposition) {
        kSB.value = (float)iPositionChest / (float)(iMaxPanel-1);
        iCurrentPanel = iPositionChest;
      } else if(2==iReposition) {
        kSB.value = (float)iPositionPowerup / (float)(iMaxPanel-1);
        iCurrentPanel = iPositionPowerup;
      }
    }

    // Asks the grid to lay out its new children again.
    ScrollContent.repositionNow = true;
  }

  public void Prop()
  {
    Debug.Log("Prop...........--------------------------------------------------");
    // clearList
    List<Transform> children = new List<Transform>();
    foreach (Transform item in ScrollContent.transform)
    {
        children.Add(item);
    }

    for (int c = 0; c < children.Count; c++)
    {
        Destroy(children[c].gameObject);
    }

    Scrim.enabled = UIController.GetInstance().InPause();

    ScrollView.ResetPosition();
    gold1Btn.SetActive(true);
    prop2Btn.SetActive(true);
    gold2Btn.SetActive(false);
    prop1Btn.SetActive(false);
    iMaxPanel = clStoreData.Length();
    
    int iCount;
    int i = 0;
    // Eight rows, 9 to 16; row 8 is not shown by either view.
    for(iCount = 9; iCount < 17; iCount++){//props:start 9 end 17
      // Unlike Gold, price, quantity and banner values are passed through as raw strings.
      _panels[i] = AddGoldItem(clStoreData.Get(iCount, "id"), 
                                       clStoreData.Get(iCount, "localized_text"),
                                       clStoreData.Get(iCount, "preview_image"),
                                       clStoreData.Get(iCount, "price"),
                                       clStoreData.Get(iCount, "quantity"),
                                       clStoreData.Get(iCount, "banner_text"),
                                       clStoreData.Get(iCount, "banner_value"),
                                       clStoreData.GetBool(iCount, "is_cave"),
                                       clStoreData.GetBool(iCount, "use_quant"));
      // Remembers which card holds these two ids so a later reposition request can scroll to them.
      if("Chest_Small" == clStoreData.Get(iCount, "id")) {
        iPositionChest = i;
      } else if("Dynamites" == clStoreData.Get(iCount, "id")) {
        iPositionPowerup = i;
      }
	  i++;
    }
    iMaxPanel = i;
    // Set positioning of neighbors in slider
    navBack.Down = _panels[0].GetComponent<JoystickNav>();

    for(int j=0;j<iMaxPanel; ++j) {
      _panels[j].GetComponent<JoystickNav>().Up = navBack;

      if(0<j) {
        _panels[j].GetComponent<JoystickNav>().Left = _panels[j-1].GetComponent<JoystickNav>();
      }
      if(iMaxPanel-1>j) {
        _panels[j].GetComponent<JoystickNav>().Right = _panels[j+1].GetComponent<JoystickNav>();
      }
    }


    // Are we coming from a purchase and need'to calculate the
    // focus point of the UI?
    int iReposition = scVars.iRepositionShopForProduct;
    if(0<iReposition) {
      scVars.iRepositionShopForProduct=0;
      UIScrollBar kSB = (UIScrollBar)ScrollView.horizontalScrollBar;
      if(1==iReposition) {
        kSB.value = (float)iPositionChest / (float)(iMaxPanel-1);
        iCurrentPanel = iPositionChest;
      } else if(2==iReposition) {
        kSB.value = (float)iPositionPowerup / (float)(iMaxPanel-1);
        iCurrentPanel = iPositionPowerup;
      }
    }

    ScrollContent.repositionNow = true;
  }
  
  public override void OnNetworkError(string reason, Action callback) {
  }

  /// <summary>
  /// Reads the premium currency count from the /Inventory object and passes it to each current card
  /// that has a StorePanelGold component; the others are skipped.
  /// </summary>
  public void RefreshPrices() {
    Debug.Log("=====================RefreshPrices=================");
    int iCoins = GameObject.Find("/Inventory").GetComponent<Inventory>().GetItemCount(TileId.Premium);

    for(int i=0; i<iMaxPanel; ++i) {
      StorePanelGold kStore = _panels[i].GetComponent<StorePanelGold>();
      if(null != kStore) {
        kStore.RefreshPrice(iCoins);
      }
    }
  }

    void Update()
    {
        // Unscaled time keeps the timeout running while paused; PricesRequestFailed zeroes the
        // timer, so the failure path runs once.
        if (0 < fMTXTimeout)
        {
            fMTXTimeout -= Time.unscaledDeltaTime;
            if (0 >= fMTXTimeout)
                PricesRequestFailed();

        }
        //refresh vip button
        if (StorePanel.getVip == true)
        {
            // The flag is cleared right after use, so the button update runs once per raise.
            SetVIPButtonClose();
            StorePanel.getVip = false;
        }
        // the arrows glide the bar to the chosen card, one card a quarter second
        if (bNavAutoScrollEnabled)
        {
            UIScrollBar kBar = (UIScrollBar)ScrollView.horizontalScrollBar;
            // MoveTowards lands exactly on the target, which lets the comparison below switch the
            // glide off.
            kBar.value = Mathf.MoveTowards(kBar.value, fNavAutoScrollTarget, fNavAutoScrollStep * 4f * Time.unscaledDeltaTime);
            bNavAutoScrollEnabled = kBar.value != fNavAutoScrollTarget;
        }
        // Runs every frame so the arrows track both the glide and manual dragging.
        UpdateScrollButtons();
    }
  public void ScrollLeft() {
    ScrollCards(-1);
  }
  public void ScrollRight() {
    ScrollCards(1);
  }
  /// <summary>
  /// Clamps the index to 0..iMaxPanel-1, so Right on the last card stays put. The target is
  /// index/(iMaxPanel-1): with 8 cards, moving to card 3 gives a step of 1/7 and a target of about
  /// 0.43.
  /// </summary>
  private void ScrollCards(int iDir) {
    iCurrentPanel += iDir;
    if(0 > iCurrentPanel) {
      iCurrentPanel = 0;
    } else if(iMaxPanel <= iCurrentPanel) {
      iCurrentPanel = iMaxPanel - 1;
    }

    navBack.Down = _panels[iCurrentPanel].GetComponent<JoystickNav>();

    bNavAutoScrollEnabled = true;
    fNavAutoScrollStep = 1.0f / (iMaxPanel-1);
    fNavAutoScrollTarget = fNavAutoScrollStep * iCurrentPanel;
  }

  /// <summary>
  /// Adds a gold-prefab card under the grid; the description key is the name plus "_DESC".
  /// </summary>
  private GameObject AddGoldItem(string mtxId, string name, string file,
                                 string price, string quantity, string optional, string value,
                                 bool iscave,
                                 bool usequant) {
    GameObject kPanel = NGUITools.AddChild(ScrollContent.gameObject, _prefabGold);
    kPanel.GetComponent<StorePanelGold>().SetItem(mtxId, name, name + "_DESC", file,
                                            price, quantity, optional, value, iscave,
                                            usequant);

    return kPanel;
  }

  /// <summary>
  /// Adds a cash-prefab card under the grid, using the same name-plus-"_DESC" description key.
  /// </summary>
  private GameObject AddCashItem(string mtxId, string name,string file,
                                 string optional, float price, float value,
                                 bool singlePurchase, bool iscave) {
    GameObject kPanel = NGUITools.AddChild(ScrollContent.gameObject, _prefabCash);
    StorePanel kPanelScript = kPanel.GetComponent<StorePanel>();
    kPanelScript.SetItem(mtxId, name, name + "_DESC", file,
                           optional, price, value,
                           singlePurchase, iscave);
    return kPanel;
  }

  /// <summary>
  /// Three exits: after a finished level it goes forward to "level"; from the in-game second shop
  /// it restores the HUD flags and destroys this screen; otherwise it unloads the MTX UI and moves
  /// back. An ad is requested on every path.
  /// </summary>
  public void ActionBack() {
      if(Continue._isShowClose)
        {
            MoveForward("level");
            Continue._isShowClose = false;
            Debug.Log("-------------Finished---------------999999-----------");
        }
        else
        {
            if (ScreenHUD.isSecondShop)
            {
                ScreenHUD.isSecondShop = false;
                ScreenHUD.isHUDShow = true;
                ScreenHUD.isHUDShow_1 = false;
                Continue._isShow = true;
                Debug.Log("-------------isSecondShop---------------999999-----------");
                UIController.isFirstVip = true;
                Destroy(this.gameObject);
            }
            else
            {
                UIController.GetInstance().UnloadMTX();
                MoveBackward();
            }
			
        }

    AndroidManager.GetInstance().ShowAD();
  }
  public void ActionStaminaStore() {
    if(!bLockInput) {
      bLockInput = true;
      CleanupAndMoveForward("stamina");
    }
  }

  /// Moves to the Video screen
  public void ActionVideoGold() {
    MoveForward( "video");
  }
  /// Moves to the Video screen
  public void ActionVideoChest() {
    MoveForward( "video");
  }

  public void ActionOffer() {
    MoveForward( "video");
  }
  public void ActionOfferTapjoy() {
  }

  /// <summary>
  /// Zeroes the timeout and unsubscribes both handlers so only one reply is handled. Every price id
  /// is offered to every StorePanel card. Ids starting with "cave_" in any case lose those five
  /// characters first, so "cave_Chest_Small" becomes "Chest_Small".
  /// </summary>
  void PricesReceivedEvent(Dictionary<string, string> prices) {
    fMTXTimeout = 0;
    UIController.GetInstance().UnloadMTX();

    StoreKitListener.priceListSucceedsEvent -= PricesReceivedEvent;
    StoreKitListener.priceListFailsEvent -= PricesRequestFailed;
    if(null!=prices) {
      foreach(string id in prices.Keys) {
        for(int i=0; i<iMaxPanel; ++i) {
          StorePanel kStore = _panels[i].GetComponent<StorePanel>();
          if(null != kStore) {
            string mtxId = id;
            if(id.ToLowerInvariant().StartsWith("cave_")) {
              mtxId = id.Substring(5);
            }
            kStore.SetPrice(mtxId, prices[id]);
          }
        }
      }
    } else {
      // A null price list is handled by leaving the store.
      ActionBack();
    }
  }

  /// <summary>
  /// Also reached from Update when the timeout runs out; zeroing the timer stops the countdown.
  /// </summary>
  void PricesRequestFailed() {
    fMTXTimeout = 0;
    StoreKitListener.priceListSucceedsEvent -= PricesReceivedEvent;
    StoreKitListener.priceListFailsEvent -= PricesRequestFailed;

    UIController.GetInstance().UnloadMTX();
  }

  /// <summary>
  /// Drops the back-button and price handlers before leaving so they no longer reach this screen.
  /// </summary>
  private void CleanupAndMoveForward(string whereTo) {
    InputCtrl.backPressedEvent -= ActionBack;
    RemoveStoreKitCallbacks();
    MoveForward(whereTo);
  }

  private void RemoveStoreKitCallbacks() {
    StoreKitListener.priceListSucceedsEvent -= PricesReceivedEvent;
    StoreKitListener.priceListFailsEvent -= PricesRequestFailed;
  }
  /// <summary>
  /// The flag is ignored; every call leaves through ActionBack.
  /// </summary>
  private void ForceExitStore(bool value) {
    ActionBack();
  }

  /// <summary>
  /// The left arrow hides within 5% of the start and the right one within 5% of the end.
  /// </summary>
  public void UpdateScrollButtons() {
    UIScrollBar kSB = (UIScrollBar)ScrollView.horizontalScrollBar;
    LeftArrow.enabled = kSB.value > 0.05f;
    RightArrow.enabled = kSB.value < 0.95f;
  }
  
  void OnDestroy() {
    
    // Price handlers are removed here too, in case the screen goes before the price reply.
    InputCtrl.backPressedEvent -= ActionBack;
    RemoveStoreKitCallbacks();

  }
}
