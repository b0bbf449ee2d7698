/*
 * Builds and runs the level-select screen for one world: Start loads the world's data, creates one
 * level panel per level, decides which panels are locked, wires joystick navigation between panels
 * and header buttons, and in a paid trial world shows the buy panel and asks the store for prices.
 * The button handlers share the bLockInput flag, so the first navigation action wins and later
 * ones are ignored while the screen leaves. Each exit path unhooks the back-button and price-list
 * handlers before moving on. Purchase results arrive either through store delegates or through
 * scVars flags polled in Update, and these update saved PlayerPrefs keys and the panels.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Screen controller that keeps the level panels, the purchase panels and the navigation links for
/// the current world in step.
/// </summary>
public sealed class ScreenLevelSelect : ScreenBase, IScreenLevelSelect
{
	public GameObject
		_goPanelMain;
	public GameObject
		_goPanelWorldUnlock;	// New world unlock screen.
	public PanelOffer scOfferConnect;
	public UIGrid
		ScrollContent;
	public Transform
		BuyPanel;
	public UILabel 
		BuyLabel;

	public UILabel
		WorldLabel; //这个是展示的界面关卡名字

	public UILabel 
		UnlockButtonLabel;

	public UITexture
		Preview1;

	public UITexture
		Preview2;

	public UITexture
		Preview3;

	public UIWidget
		StoreButton;

	public Transform
		trGridContainer;

	/// <summary>
	/// Read from the controller in Start. Its name is the prefix for the per-world PlayerPrefs keys
	/// "Vit" and "UnlockLevel", and it is the world's id for price and purchase lookups.
	/// </summary>
	public LevelFlow
		_info;							// World info data, copied and cached at Start().
	
	private GameObject
		_prefab;

	/// <summary>
	/// One panel per level, indexed by level number, laid out five to a row for navigation.
	/// </summary>
	private GameObject[]
		_panels;

	// Joystick Navs.
	public JoystickNav
		navBack;

	public JoystickNav
		navPremium;

	public JoystickNav
		navHero;

	public JoystickNav
		navSpin;

	public JoystickNav
		navShop;

	public JoystickNav
		navChest;

	public JoystickNav
		navStats;

	public JoystickNav
		navOpts;

	public JoystickNav
		navBuyWorld;

	/// <summary>
	/// Control that was active before this screen, captured at the end of Start so it can be
	/// reactivated when the offer panel closes.
	/// </summary>
	private	JoystickNav
		navRememberLastControl;

	/// <summary>
	/// Set by SetPanel to the last unlocked panel, or to panel 0 if none is unlocked. Start gives
	/// it initial focus, so it must be set before that point.
	/// </summary>
	private GameObject
		goCurrentlySelectedWorld;

	// Input lock.
	private bool
		bLockInput;

	private static string
		UnlockTextSuffix = string.Empty;

    /// <summary>
    /// Index of the last unlocked level seen by SetPanel. Panels are processed in ascending order,
    /// so this ends as the highest unlocked index.
    /// </summary>
    private int iHighestUnlockedLevel;
    public GameObject InfiniteStrength;
    public GameObject UnlockLevels;
    public GameObject InfiniteStrengthShder;
    public BoxCollider InfiniteStrengthSprite;
    public GameObject infiniteButton;
    public GameObject UnlockLevelsShder;
    public BoxCollider UnlockLevelsSprite;
    public GameObject unlockLevelsButton;

    public UILabel intentsText;
    public UILabel timeDownText;
    public ShowIentens _showIentens;
    public GameObject BloodLose;
    Inventory InventoryConnect;

    public UILabel premiumText;

    /// <summary>
    /// Shared tutorial-step flags. ActionOptions sets isTeachOne; the others are not set in this
    /// class.
    /// </summary>
    public static bool isTeachOne=false;
    public static bool isTeachTwo=false;
    public static bool isTeachThree=false;
    public static bool isTeachFour=false;

    public UILabel _lbNewWorldUnlockInfo;
    public TweenAlpha _twNewWorldUnlockAlpha;
    public TweenPosition _twNewWorldUnlockPos;
    public UITexture _txNewWorldUnlockImage;
    public GameObject _goNewWorldUnlockVFX;
    public float _fNewWorldUnlockTimer;

    /// <summary>
    /// One-shot guard, so the tutorial screen is loaded at most once per instance of this screen.
    /// </summary>
    bool levelTeach=true;
	
	void Start()
	{
        Umeng.GA.StartLevel("level0-0");
        InventoryConnect = GameObject.Find("/Inventory").GetComponent<Inventory>(); 
		_prefab = Resources.Load( "UI/Prefabs/Level Container", typeof(GameObject) ) as GameObject;
		
		// Must come first, because the PlayerPrefs keys below and the panel count both derive from
		// this level flow.
		_info = GetController().GetLevelFlow();

        // A saved value of 1 means unlimited stamina was bought for this world, so that offer's
        // collider is disabled and its overlay shown.
        if (PlayerPrefs.GetInt(_info.name + "Vit") == 1)
        {
            InfiniteStrengthSprite.enabled = false;
            InfiniteStrengthShder.SetActive(true);
        }
        
        if (PlayerPrefs.GetInt(_info.name + "UnlockLevel") == 1)
        {
            UnlockLevelsSprite.enabled = false;
            UnlockLevelsShder.SetActive(true);
        }

		// Generate a bunch of level prefabs for all the levels in the selected world.
		scVars.sCurrentSceneName = _info.name;

		_panels = new GameObject[_info.GetNumLevels()];

		WorldsInfo info = WorldsInfo.Load();
		
		CaveInfo cave = info.GetCaveInfo(_info.name);

        // A trial world is a paid-unlock cave that has not been purchased. A locked world is
        // locked in WorldsInfo and also not purchased.
        bool bTrialWorld = (CaveInfo.IsPaidUnlock(cave.type) && !WorldsInfo.IsPurchased(_info.name));
        bool worldIsLocked = info.IsLocked(_info.name) && !WorldsInfo.IsPurchased(_info.name);

        WorldLabel.text = Localization.Get( cave.displayName );
        
        // The saved "OneGameSreen" value depends on whether the localized display name equals this
        // exact string (1000) or not (2000). A change in localization text therefore changes the
        // value stored.
        if (WorldLabel.text == "巨石关卡")
        {
            Debug.Log("###################################");
            PlayerPrefs.SetInt("OneGameSreen", 1000);
        }
        else 
        {
            PlayerPrefs.SetInt("OneGameSreen", 2000);
        }
        PlayerPrefs.SetString("WorldName", WorldLabel.text);

        Debug.Log("===================level----------生成小关卡------------------------");
		// SetPanel must run in ascending index order, because goCurrentlySelectedWorld and
		// iHighestUnlockedLevel keep the last unlocked index it sees.
		for( int i=0; i< _panels.Length; ++i )
		{
			_panels[ i ] = NGUITools.AddChild( ScrollContent.gameObject, _prefab );

            //lock the level if world is locked or the user hasn't scored 1* yet
            //(and not the first and not an unlocked world)
			SetPanel( i, worldIsLocked, bTrialWorld );
		}
		
		// Link up the joystick navigation
		for( int i=0; i < _panels.Length; ++i )
		{
			JoystickNav nav = _panels[ i ].GetComponent<JoystickNav>();

			// Panels form rows of five. For example, index 7 links Up to 2, Down to 12 when Length
			// is at least 13, Left to 6 and Right to 8.
			if( i > 4 )
			{
				nav.Up = _panels[ i-5 ].GetComponent<JoystickNav>();
			}

			// The Down link exists only when a panel five further on exists. Panels in the last
			// row get navBuyWorld here, but the statements after this loop set those Down links to
			// null.
			if( _panels.Length - i > 5 )
			{
				nav.Down = _panels[ i+5 ].GetComponent<JoystickNav>();
			}
			else
			{
				// This allows 1-5 to connect to the world buy button.
				nav.Down = navBuyWorld;
			}

			if( i > 0 )
			{
				nav.Left = _panels[ i-1 ].GetComponent<JoystickNav>();
			}
			
			if( _panels.Length-1 > i )
			{
				nav.Right = _panels[ i+1 ].GetComponent<JoystickNav>();
			}
		}
		
		// Links the first row to the header buttons. This and the Length-5 lookups below assume at
		// least five levels; with fewer, the indexes fall outside the array.
		_panels[  0 ].GetComponent<JoystickNav>().Up = navPremium;
		
		_panels[  1 ].GetComponent<JoystickNav>().Up = navHero;
		_panels[  1 ].GetComponent<JoystickNav>().AltUp = navSpin;
		_panels[  1 ].GetComponent<JoystickNav>().Alt2Up = navShop;
		
		_panels[  2 ].GetComponent<JoystickNav>().Up = navSpin;
		_panels[  2 ].GetComponent<JoystickNav>().AltUp = navShop;
		
		_panels[  3 ].GetComponent<JoystickNav>().Up = navChest;
		_panels[  4 ].GetComponent<JoystickNav>().Up = navStats;
		
		navBack.Down = _panels[ 0 ].GetComponent<JoystickNav>();
		
		navPremium.Down = _panels[ 0 ].GetComponent<JoystickNav>();
		
		navHero.Down = _panels[ 1 ].GetComponent<JoystickNav>();
		
		navSpin.Down = _panels[ 2 ].GetComponent<JoystickNav>();
		navShop.Down = _panels[ 2 ].GetComponent<JoystickNav>();
		
		navChest.Down = _panels[ 3 ].GetComponent<JoystickNav>();
		
		navStats.Down = _panels[ 4 ].GetComponent<JoystickNav>();
		navOpts.Down = _panels[ 4 ].GetComponent<JoystickNav>();
		
		_panels[ _panels.Length - 5 ].GetComponent<JoystickNav>().Down = null;
		_panels[ _panels.Length - 4 ].GetComponent<JoystickNav>().Down = null;
		
		_panels[ _panels.Length - 3 ].GetComponent<JoystickNav>().Down = null;
		_panels[ _panels.Length - 2 ].GetComponent<JoystickNav>().Down = null;
		_panels[ _panels.Length - 1 ].GetComponent<JoystickNav>().Down = null;
		
		// Moving up from the buy button returns to the last level panel. The trial branch below
		// points it at panel 0 instead.
		navBuyWorld.Up = _panels[ _panels.Length-1 ].GetComponent<JoystickNav>();

		if( BuyPanel != null )
		{
			// The buy panel is shown only for trial worlds. Everything else in this block sets up
			// that purchase view.
			BuyPanel.gameObject.SetActive( bTrialWorld );

			if( bTrialWorld )
			{
				// Bring the world unlock broadcasters to the front.
				_panels[ 3 ].GetComponent<UIWidget>().alpha = 1f;
				_panels[ 4 ].GetComponent<UIWidget>().alpha = 1f;
                infiniteButton.SetActive(false);
                unlockLevelsButton.SetActive(false);
				// Previews start fully transparent. The three textures load from the level flow's
				// first three previewImages entries, so that array needs at least three items;
				// OnDestroy unloads them later.
				Preview1.alpha = 0f;
				Preview2.alpha = 0f;
				Preview3.alpha = 0f;
				
                string pathSceneView = "UI/Preview/UD/";
                Preview1.mainTexture = Resources.Load(pathSceneView + _info.previewImages[0], typeof(Texture2D)) as Texture2D;
                Preview2.mainTexture = Resources.Load(pathSceneView + _info.previewImages[1], typeof(Texture2D)) as Texture2D;
                Preview3.mainTexture = Resources.Load(pathSceneView + _info.previewImages[2], typeof(Texture2D)) as Texture2D;

                BuyLabel.text = Localization.Get(_info.previewText);

                Debug.Log("BuyLabel.text+" + BuyLabel.text);
                UnlockButtonLabel.text = Localization.Get("STR_UNLOCK_NOW" + UnlockTextSuffix);
                Debug.Log("UnlockButtonLabel.text+" + UnlockButtonLabel.text);
                Debug.Log("UnlockTextSuffix+" + UnlockTextSuffix);

				StoreButton.gameObject.SetActive( false );

				// Make the art and levels not selectable, for now.
				_panels[ 0 ].GetComponent<JoystickNav>().Down = navBuyWorld;
				_panels[ 1 ].GetComponent<JoystickNav>().Down = navBuyWorld;
				_panels[ 2 ].GetComponent<JoystickNav>().Down = navBuyWorld;

				_panels[ 2 ].GetComponent<JoystickNav>().Right = null;

				_panels[ 3 ].GetComponent<JoystickNav>().Down = null;
				_panels[ 3 ].GetComponent<JoystickNav>().Right = null;
				
				_panels[ 4 ].GetComponent<JoystickNav>().Down = null;
				_panels[ 4 ].GetComponent<JoystickNav>().Right = null;

				navChest.Down = _panels[ 2 ].GetComponent<JoystickNav>();
				navStats.Down = _panels[ 2 ].GetComponent<JoystickNav>();
				navOpts.Down = _panels[ 2 ].GetComponent<JoystickNav>();

				navBuyWorld.Up = _panels[ 0 ].GetComponent<JoystickNav>();
				
				// Request prices for all the IAPs. 
				// We will get a PriceListSucceedsEvent or PriceListFailsEvent response.
				// RemoveStoreKitCallbacks() will remove the event handlers.
				//
				if( StoreKitListener.IsImplemented() )
				{
					UIController.GetInstance().LoadMTX();
				}
					
				StoreKitListener.priceListSucceedsEvent += PricesReceivedEvent;
				StoreKitListener.priceListFailsEvent += PricesRequestFailed;
					
				StoreKitListener.GetPrices();
			}
		}

		ScrollContent.Reposition();

		InputCtrl.backPressedEvent += ActionBack;
		
		// Focuses and highlights the highest unlocked panel chosen by SetPanel.
		goCurrentlySelectedWorld.GetComponent<JoystickNav>().Activate();
		goCurrentlySelectedWorld.GetComponent<TweenScale>().enabled = true;
		goCurrentlySelectedWorld.GetComponent<LevelPanel>().spBrightener.SetActive( true );

		// Unlocks panels 0 through iHighestUnlockedLevel; for example, with 3 it unlocks panels
		// 0-3. This covers panels that SetPanel marked locked below the highest unlocked index.
		for( int i=0; i < _panels.Length; ++i )
		{
			if( i < iHighestUnlockedLevel+1 )
			{
				LevelPanel panel = _panels[ i ].GetComponent<LevelPanel>();
				panel.UnlockLevel();
			}
		}
		
		navRememberLastControl = scVars.scLastActiveControl;
		
		scOfferConnect.CompleteOffers();
    }

    void OnPanelOfferClose()
    {
        if ( null != navRememberLastControl )
		{
			navRememberLastControl.Activate();
		}
    }
	
	void Update()
	{
		//在主界面中刷新体力显示
        if (LevelPanel.isLoseBlood && PlayerPrefs.GetInt("_Stamina") > 4)
        {
            BloodLose.SetActive(true);
            LevelPanel.isLoseBlood = false;
            int stam = PlayerPrefs.GetInt("_Stamina") - 5;
            intentsText.text = stam + "/" + 60;
        }
        if (levelTeach && ScreenResults.isFourClick)
        {
            levelTeach = false;
            ScreenResults.isFourClick = false;
            UIController.GetInstance().MyLoadScreen("TeachPanel");
            Debug.Log("+++++++++++++++WorldLevel==4+++++++++++++++++++++++++");
        }
        // Purchase results set these shared flags elsewhere. Each is handled once here and then
        // cleared, so the handler does not run again on the next frame.
        if (scVars.isQUGQBuyOk)
        { 
            Debug.Log("==========isQUGQBuyOk=======");
            BuyLockSucceeds();
            scVars.isQUGQBuyOk = false;
        }
        if (scVars.isWXTLBuyOk)
        {
            Debug.Log("==========isWXTLBuyOk=======");
            BuyAllSucceeds();
            scVars.isWXTLBuyOk = false;
        }
	}

	void OnClosePopup( bool bStatus )
	{
	}

	
	void OnDestroy()
	{
		InputCtrl.backPressedEvent -= ActionBack;

		// Textures are loaded only in Start's trial branch, so Preview1 having one is the test for
		// unloading all three.
		if ( null != Preview1.mainTexture )
		{
			Resources.UnloadAsset( Preview1.mainTexture );
			Resources.UnloadAsset( Preview2.mainTexture );
			Resources.UnloadAsset( Preview3.mainTexture );
			Preview1.mainTexture = null;				// Will cause texture to be garbage collected. Prevents memory leak.
			Preview2.mainTexture = null;
			Preview3.mainTexture = null;
		}
	}
	
	public override void OnNetworkError( string reason, System.Action callback )
	{
	}

    /// <summary>
    /// Stores the chosen level in the controller before fading out, so the game scene reads the
    /// right level.
    /// </summary>
    public void ActionLevelSelect(int level)
	{
		if( !bLockInput )
		{
			bLockInput = true;
			
			GetController().SetLevel( level );
			
			CleanupAndStartGame();
		}
	}
	
	public void ActionBack()
	{
		if( !bLockInput )
		{
			bLockInput = true;
			
			CleanupAndMoveBackward();

        }
        // Runs on every back press, whether or not input is already locked.
        AndroidManager.GetInstance().ShowAD();
	}

    public void ActionX()
    {
        this.InfiniteStrength.SetActive(false);
    }

    public void ActionUnlockLevelsX()
    {
        this.UnlockLevels.SetActive(false);
    }

	public void ActionVideo()
	{
		if( !bLockInput )
		{
			bLockInput = true;
			
			CleanupAndMoveForward( "video" );
		}
	}
	
	// ----- Callbacks for UI buttons -----
	#region UIActions
	
	public void ActionOptions()
	{
		if( !bLockInput )
		{
			bLockInput = true;
			CleanupAndMoveForward( "options" );
		}
        // The tutorial flag is set even when input was locked and the navigation was skipped.
        if (ScreenResults.isTeachStep)
        {
            isTeachOne = true;
            Debug.Log("=====================isTeachOne====???????????");
        }
	}
	
	public void ActionCharacter()
	{
		if( !bLockInput )
		{
			bLockInput = true;
			CleanupAndMoveForward( "character" );
		}
	}
	
	public void ActionSpinner()
	{
		if( !bLockInput )
		{
			bLockInput = true;
			CleanupAndMoveForward( "spinner" );
		}
	}

	public void ActionGacha()
	{
		if( !bLockInput )
		{
			bLockInput = true;
			CleanupAndMoveForward( "gacha" );
		}
	}
	
	public void ActionStore()
	{
        Debug.Log("ActionStore----------------------------------------open-------------------------------");

		if( !bLockInput )
		{
            Debug.Log("ActionStore----------------------------------------open-------------------------------");
			bLockInput = true;
            CleanupAndMoveForward("store");
            
		}
	}
	
	public void ActionStaminaStore()
	{
		if( !bLockInput )
		{
			bLockInput = true;
			CleanupAndMoveForward( "stamina" );
		}
	}
	
	public void ActionStats()
	{
		if( !bLockInput )
		{
			bLockInput = true;
			CleanupAndMoveForward( "stats" );
		}
	}
	
	/// <summary>
	/// Requires 80 premium. With less, it only raises the tips-panel flag. With enough, it removes
	/// 80 through the inventory and also saves the PlayerPrefs value less 80 (for example, 100
	/// becomes 20), then starts the store purchase for "Cave_" plus the world name.
	/// </summary>
	public void ActionBuyWorld()
	{
        Debug.Log("-----------------------ActionBuyWorld..................后三关....................");
        if (PlayerPrefs.GetInt("_Premium") < 80)
        {
            UIController.isTipsPanel = true;
            
            Debug.Log("_Premium+" + PlayerPrefs.GetInt("_Premium"));
        }
        else
        {
            InventoryConnect.AddItem(TileId.Premium, -80);
            Debug.Log("--------------------------------------------UMeng--------------------over-----------------------------");
            Umeng.GA.Use("housanguan", 1, 80d);
            PlayerPrefs.SetInt("_Premium", PlayerPrefs.GetInt("_Premium") - 80);

            premiumText.text = PlayerPrefs.GetInt("_Premium").ToString();
            Debug.Log("_Premium+" + PlayerPrefs.GetInt("_Premium"));
			
			UIController.GetInstance().LoadMTX();
			
			// The purchase result comes back on one of these two delegates, and each of them
			// unsubscribes both.
			StoreKitListener.purchaseFailsEvent += WorldPurchaseFailsDelegate;
			StoreKitListener.purchaseSucceedsEvent += WorldPurchaseSucceedsDelegate;
			
			StoreKitListener.Purchase( "Cave_" + _info.name );
        }
	}

    public void ActionInfiniteStrength()
    {
        this.InfiniteStrength.SetActive(true);
    }

    public void ActionUnlockLevels()
    {
        this.UnlockLevels.SetActive(true);
    }

    #endregion
	
	/// <summary>
	/// Removes only the price-list handlers. Purchase delegates are removed by their own callbacks.
	/// </summary>
	private void RemoveStoreKitCallbacks()
	{
		StoreKitListener.priceListSucceedsEvent -= PricesReceivedEvent;
		StoreKitListener.priceListFailsEvent -= PricesRequestFailed;
	}
	
	public void StartLoadingGame()
	{
		MoveForward( "game" );
        Debug.Log("-------------------------------------start?--------------------------------------------");
	}
	
	/// <summary>
	/// Unhooks the back button and the price handlers before the fade, so no callback reaches this
	/// screen during the transition. The scene change happens in StartLoadingGame once the fade
	/// finishes.
	/// </summary>
	private void CleanupAndStartGame()
	{
        Debug.Log("-------------------------------------click?--------------------------------------------");
		InputCtrl.backPressedEvent -= ActionBack;

		RemoveStoreKitCallbacks();

        UIController.GetInstance().FadeToBlack( StartLoadingGame );//经过黑转场景，在调整到下个场景
	}
	
	private void CleanupAndMoveForward( string whereTo )
	{
		InputCtrl.backPressedEvent -= ActionBack;

		RemoveStoreKitCallbacks();
		
		MoveForward( whereTo );
	}
	
	private void CleanupAndMoveBackward()
	{
		InputCtrl.backPressedEvent -= ActionBack;

		RemoveStoreKitCallbacks();

		MoveBackward();
	}

	/// <summary>
	/// Decides lock state for panel i. It is unlocked if it is the first panel of an unlocked
	/// world, if it or the previous level has stars, or if all levels were bought for this world.
	/// For example, i=2 with one star on level 1 is unlocked.
	/// </summary>
	private void SetPanel( int i, bool worldIsLocked, bool isTrialWorld )
	{
		// Determine if the panel is locked.
		bool isIconLocked = true;
		bool bIsStopSign = false;
		
		LevelPanel panel = _panels[ i ].GetComponent<LevelPanel>();
		
		panel.SetParent( this );

        //----------解锁顺序随着关卡号
        if (i == 0 && !worldIsLocked)
        {
            isIconLocked = false;
        }
        else if (GetNumStars(i) > 0 || GetNumStars(i - 1) > 0)
        {
            isIconLocked = false;
        }

		else if( PlayerPrefs.GetInt( _info.name + "UnlockLevel" ) == 1 )
		{
			isIconLocked = false;
		}

		// In a trial world, indexes 3 and up stay locked with a stop sign, overriding any unlock
		// above.
		if( i >= 3 && isTrialWorld )
		{
			// last two for Trial worlds are locked until world is purchased.
			isIconLocked = true;
			bIsStopSign = true;
		}
		
		if( null == goCurrentlySelectedWorld  )
		{
			goCurrentlySelectedWorld = _panels[ 0 ];
		}
		
		// Because panels are processed in order, the final values are the last unlocked index and
		// its panel.
		if( !isIconLocked )
		{
			goCurrentlySelectedWorld = _panels[ i ];
			iHighestUnlockedLevel = i;
		}
		
		panel.SetLevel( i, GetNumStars( i ), isIconLocked, bIsStopSign );
	}

	private int GetNumStars( int levelIndex )
	{
		return GetController().GetLevelFlow().GetNumStars( levelIndex );
	}

	// Callback for one of the three IAP purchases (the world unlocks).
	private void WorldPurchaseSucceedsDelegate()
	{
		StoreKitListener.purchaseFailsEvent -= WorldPurchaseFailsDelegate;
		StoreKitListener.purchaseSucceedsEvent -= WorldPurchaseSucceedsDelegate;
		UIController.GetInstance().UnloadMTX();
		
		WorldsInfo.Purchase( _info.name );
		
		BuyPanel.gameObject.SetActive( false );
		
		SetPanel( 3, false, false );
		
		WorldsInfo info = WorldsInfo.Load();
		_lbNewWorldUnlockInfo.text = Localization.Get(info.GetCaveInfo(_info.name).displayName ) + "\n" + Localization.Get( "STR_RESULTS_WORLDAVAIL" );
		_lbNewWorldUnlockInfo.GetComponent<TweenScale>().ResetToBeginning();
		_lbNewWorldUnlockInfo.GetComponent<TweenScale>().PlayForward();

		_twNewWorldUnlockAlpha.ResetToBeginning();
		_twNewWorldUnlockAlpha.PlayForward();
		
		_twNewWorldUnlockPos.ResetToBeginning();
		_twNewWorldUnlockPos.PlayForward();

        // Puts the VFX object and all its children on the "3D UI" layer.
        MoveToLayer(_goNewWorldUnlockVFX.transform, LayerMask.NameToLayer("3D UI"));

        _txNewWorldUnlockImage.mainTexture = Resources.Load("Caves/UD/" + info.GetCaveInfo(_info.name).preview, typeof(Texture2D)) as Texture2D;
        
        _fNewWorldUnlockTimer = 0.5f;
        SoundManager.PlaySfx("DE_Default/SFX/BDAud_Thaw");
		
		_goPanelMain.gameObject.SetActive( false );
		_goPanelWorldUnlock.gameObject.SetActive( true );
	}

	/// <summary>
	/// Restores the purchase buttons hidden in Start's trial branch and returns to the main panel.
	/// </summary>
	private void ActionHideNewWorld()
	{
		Debug.Log("sss");
		infiniteButton.SetActive(true);
		unlockLevelsButton.SetActive(true);
		_goPanelWorldUnlock.gameObject.SetActive( false );
		_goPanelMain.gameObject.SetActive( true );
	}

    /// <summary>
    /// Recursive depth-first walk that sets the layer on root and on every descendant.
    /// </summary>
    void MoveToLayer( Transform root, int layer ) 
    {
        root.gameObject.layer = layer;

        for( int x = 0; x < root.childCount; x++) 
        {
            MoveToLayer(root.GetChild(x), layer);
        }
    }

	// Callback for failed purchase for world.
    private void WorldPurchaseFailsDelegate(bool cancelled, string error)
	{
		StoreKitListener.purchaseFailsEvent -= WorldPurchaseFailsDelegate;
		StoreKitListener.purchaseSucceedsEvent -= WorldPurchaseSucceedsDelegate;
		
		UIController.GetInstance().UnloadMTX();
		
        // Any error text containing "cancel", in any letter case, is treated as a user
        // cancellation. It gets the cancellation popup, not the error message.
        if (error != null && error.ToLowerInvariant().Contains("cancel"))
        {
            Debug.Log("400000--------------------------------------------------------");
            cancelled = true;
        }

        if (cancelled)
        {
            Debug.Log("500000--------------------------------------------------------");
            UIController.GetInstance().LoadPopup( "STR_TRANSACTION", "STR_PURCHASE_CANCELLED", "STR_OK", null, null, true );
        }
        else
        {
            string message = Localization.Get( "STR_PURCHASE_ERROR" );

            if (error != null)
            {
                message += "\n" + error;
            }
			UIController.GetInstance().LoadPopup( "STR_TRANSACTION", message, "STR_OK", null, null, true );
        }
	}
	
	// Callback for a successful price request.
    private void PricesReceivedEvent(Dictionary<string, string> prices)
	{
		StoreKitListener.priceListSucceedsEvent -= PricesReceivedEvent;
		StoreKitListener.priceListFailsEvent -= PricesRequestFailed;
		
		UIController.GetInstance().UnloadMTX();
    
        Debug.Log(prices.ContainsKey(_info.name) + "-----------is---------here-----------------------------");
		// The world's price key may be missing from the result. Only when it is present does the
		// label switch to the "for" text and the price and name get cached.
		if( prices.ContainsKey(_info.name) )
		{
			UnlockButtonLabel.text = Localization.Get( "STR_UNLOCK_NOW_FOR" + UnlockTextSuffix );
			
            _sWorldPrice = prices[_info.name];
			_sWorldName = _info.name;
		}
		
		UIController.GetInstance().UnloadMTX();
		StoreButton.gameObject.SetActive( true );
	}
	
	
    private string _sWorldPrice = "0";
    private string _sWorldName = string.Empty;

	// Callback for failed price request.
	private void PricesRequestFailed()
	{
		StoreKitListener.priceListSucceedsEvent -= PricesReceivedEvent;
		StoreKitListener.priceListFailsEvent -= PricesRequestFailed;
		
		UIController.GetInstance().UnloadMTX();

		// Normally would pop up an error message but the UI is fading away here.
		
		UIController.GetInstance().UnloadMTX();
		
		Debug.Log("--------------价格请求失败----------------");
	}

    /// <summary>
    /// Passes 8 to the Android bridge and records the purchase name in both scVars and PlayerPrefs.
    /// </summary>
    void PurchaseSucceedsDelegate()
    {
        AndroidManager.GetInstance().GetJavaFunc(8);

        scVars.buyName = "8yuanQuanBuTilLi";
        PlayerPrefs.SetString("buyName", "8yuanQuanBuTilLi");
        scVars.payNumb = 8;
    }

    /// <summary>
    /// Handles the unlimited-stamina purchase. It saves the per-world "Vit" flag that Start reads,
    /// switches the offer to its bought state, and replaces the stamina label with fixed text while
    /// hiding the countdown.
    /// </summary>
    public void BuyAllSucceeds()
    {
        Umeng.GA.Pay(8, Umeng.GA.PaySource.YDMG, "quanbutili", 1, 0);
        UIController.GetInstance().UnloadMTX();

        UIController.GetInstance().LoadPopup("STR_TRANSACTION",
                                                "STR_PURCHASE_SUCCESSFUL", "STR_OK", null, new GenPop.GenPopCallback(ClosePopup),
                                                true);

        UIRoot.Broadcast("OnUpdateInventory");
        //体力提升
        PlayerPrefs.SetInt(_info.name + "Vit", 1);
        InfiniteStrength.SetActive(false);
        InfiniteStrengthShder.SetActive(true);
        InfiniteStrengthSprite.enabled = false;

        intentsText.text = "无限";
        intentsText.fontSize = 28;
        timeDownText.text = string.Empty;
        timeDownText.gameObject.SetActive(false);
        Debug.Log("----------------------------------购买无限体力成功!----------------------------------");
    }

    /// <summary>
    /// Same pattern as PurchaseSucceedsDelegate, with code 9 and a different purchase name.
    /// </summary>
    void SucceedsDelegate()
    {
        AndroidManager.GetInstance().GetJavaFunc(9);

        scVars.buyName = "10yuanQuanBuGuanQia";
        PlayerPrefs.SetString("buyName", "10yuanQuanBuGuanQia");
        scVars.payNumb = 9;
    }

    /// <summary>
    /// Unlocks panels below iHighestUnlockedLevel plus 20; for example, with 2 and 30 panels,
    /// indexes 0-21. It also saves the per-world "UnlockLevel" flag, which SetPanel and Start read
    /// next time.
    /// </summary>
    public void BuyLockSucceeds()
    {
        Umeng.GA.Pay(10, Umeng.GA.PaySource.YDMG, "quanbuguanqia", 1, 0);

        Debug.Log("----------------------------------解锁购买成功!----------------------------------");
        UIController.GetInstance().UnloadMTX();

        UIController.GetInstance().LoadPopup("STR_TRANSACTION",
                                                "STR_PURCHASE_SUCCESSFUL", "STR_OK", null, new GenPop.GenPopCallback(ClosePopup),
                                                true);

        UIRoot.Broadcast("OnUpdateInventory");
        for (int i = 0; i < _panels.Length; ++i)
        {
            if (i < iHighestUnlockedLevel + 20)
            {
                LevelPanel panel = _panels[i].GetComponent<LevelPanel>();
                panel.UnlockLevel();
            }
        }
        PlayerPrefs.SetInt(_info.name + "UnlockLevel", 1);
        UnlockLevels.SetActive(false);
        UnlockLevelsShder.SetActive(true);
        UnlockLevelsSprite.enabled = false;

        // Calls the component's Start and then its Awake directly, in that order.
        _showIentens.Start();
        _showIentens.Awake();
    }

    // Callback for failed IAP purchase.
    private void PurchaseFailsDelegate()
    {
		// The error text is fixed here, so the null check below always appends it to the localized
		// error message.
		string error = "暂时不能购买";
		
		UIController.GetInstance().UnloadMTX();

        string message = Localization.Get( "STR_PURCHASE_ERROR" );

        if (error != null)
        {
            message += "\n" + error;
        }
		UIController.GetInstance().LoadPopup( Localization.Get("STR_TRANSACTION"), message, Localization.Get("STR_OK"), null, new GenPop.GenPopCallback(ClosePopup), false );
    }


    private void ClosePopup(bool bResult)
    {
    }
}
