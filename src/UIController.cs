/*
 * Runs the game's screen flow as a state machine over State: currentState decides which UI prefab
 * is shown, and each state's paired _Start and _End methods load and unload its screen from
 * Resources under the NGUI root panel. MoveForward(whereTo) and MoveBackward choose the next state
 * from the current one. For side screens they push the current state onto a branch stack, so going
 * back returns to where the player came from. Entering a level runs a step-by-step asset load from
 * InLoadingGame_Update, while leaving one goes through InLoadingFrontend, which lands on
 * stateAfterLoading. Static flags and scVars purchase flags set elsewhere are polled in Update to
 * open gift panels and grant bought items, and the same instance also owns popups, tutorials, the
 * HUD, the background and the fade scrim.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

public class UIController : FiniteStateMachine<UIController.State> {
#region Definitions
	/// <summary>
	/// Each value names a screen or mode; MoveForward and MoveBackward move between them, and
	/// Invalid is what PopBranch returns when the branch stack is empty.
	/// </summary>
	public enum State {
		InBoot,
		InTitle,
		InWorldSelect,
		InLevelSelect,
		InLoadingGame,
		InGame,
		InPause,
		MagnifyingGlass,
		InFreefloat,
		InLoadingFrontend,
		InOptions,
		InLanguage,
		InControls,
		InCredits,
		InCharacter,
		InDailyQuest,
		InCompletion,
		InGachaEndLevel,
		InGachaPopup,
		InDoubleintegral,
		InEditor,
		InStore,
		InStamina,
		InStats,
		InPrizes,
		InVideo,
		InContinue,
		InWorldComplete,
		InSpinner,
		InWorldUnlocked,
		Invalid
	}
	
	/// <summary>
	/// Run once when a scrim fade finishes; see EndFade.
	/// </summary>
	public delegate void FadeCallback();

	/// <summary>
	/// Callback for the fade in progress; a new FadeToBlack or FadeFromBlack replaces any callback
	/// still waiting.
	/// </summary>
	private FadeCallback fadeCallback;

	/// <summary>
	/// Run by DismissTutorial after a tutorial popup closes; stored in TutorialDismissCallback.
	/// </summary>
	public delegate void OnDismissTutorial();

	public GameObject goFadeScrim;
	public GameObject goLoadProgress;
	public GameObject goNewLoading;
	public Transform trLoadProgressSpinner;
	public GameObject goEditorCamera;

	/// <summary>
	/// Cleared by myCustomInput on the next custom-input callback from UICamera.
	/// </summary>
	public bool stopAllInputs;
	/// <summary>
	/// Steps run in declaration order, one per ProcessGameAssetsLoading call from NOT_STARTED (0)
	/// to FADE_TO_BLACK (8); FINISHED is -1, so counting upward never reaches it and it has to be
	/// assigned directly.
	/// </summary>
	enum AssetLoadingSteps {
		NOT_STARTED,
		LOADING_TUNING,
		LOADING_TUNING_ERROR,
		LOADING_TILES,
		LOADING_DECORATIONS,
		LOADING_LEVEL,
		LOADING_UI,
		LOADING_TUTOR,
		FADE_TO_BLACK,
		FINISHED = -1
	}
#endregion

#region Members

	/// <summary>
	/// Starts at FINISHED so InLoadingGame_Update does no loading work until
	/// InitializeGameAssetsLoading resets it.
	/// </summary>
	private AssetLoadingSteps _assetLoadingStep = AssetLoadingSteps.FINISHED;

	[Header("MyDefineObject")]//---------
	public GameObject goldPanel;
	public GameObject everyDayGift;
	public GameObject vipGift;
	public GameObject superGift;

	public GameObject promptBox;

	public GameObject tipsPanel;
	/// <summary>
	/// Captured once in Start; the daily-gift and new-player checks compare only its Day, the day
	/// of the month from 1 to 31.
	/// </summary>
	private DateTime dayTime;
	/// <summary>
	/// Looked up in Start from the root object named Inventory; used by the gift rewards.
	/// </summary>
	private Inventory InventoryConnect;

	public UIButton getBtn;

	/// <summary>
	/// isCoin, isSuperGift, isTipsPanel and isVipShow are one-shot requests: Update opens the
	/// matching panel on the next frame and resets the flag to false.
	/// </summary>
	public static bool isCoin = false;
	/// <summary>
	/// True until the first VIP panel is closed or bought; decides whether closing or buying it
	/// opens world select or returns to the level flow.
	/// </summary>
	public static bool isFirstVip = true;
	public static bool isSuperGift = false;
	public static bool isTipsPanel = false;
	public static bool isVipShow = false;
	public GameObject guoGuanPrice;
	/// <summary>
	/// Together with a zero 'guoguan' PlayerPrefs value, makes InWorldComplete_Start show
	/// guoGuanPrice before the world-complete screen; reset as soon as it is used.
	/// </summary>
	public static bool isGuoGuan = false;

	/// <summary>
	/// Instance and prefab from MyLoadScreen, kept apart from _CurrentScreen so UnloadScreen does
	/// not touch them.
	/// </summary>
	private GameObject nowObj;
	private GameObject teachObj;

	public GameObject tips;
	public GameObject tips_1;

	/// <summary>
	/// Channel identifiers for analytics; LoadingUmeng passes channel_14.
	/// </summary>
	private const string channel_1 = "OPPO";
	private const string channel_2 = "LT";
	private const string channel_3 = "YD";
	private const string channel_4 = "DX";
	private const string channel_5 = "YDMG";
	private const string channel_6 = "YDYK";
	private const string channel_7 = "YDWDJ";
	private const string channel_8 = "MM";
	private const string channel_9 = "WDJ_JD3W";
	private const string channel_10 = "YK_JD3W";
	private const string channel_11 = "MM3W_YK";
	private const string channel_12 = "MM3W_WDJ";
	private const string channel_13  ="MM3W_JL";
	private const string channel_14 = "MM3W_OPPO";

	public const int NumSampleLevels = 3;
	/// <summary>
	/// Set by the first Awake; later copies destroy themselves, so GetInstance keeps returning this
	/// one.
	/// </summary>
	private static UIController _instance = null;

	[Header("Other")]
	private State stateAfterLoading;
	private GameObject _PopupPrefab;
	private GameObject _HintPrefab;
	private GameObject _WorldPrefab;
	private GameObject _UnlockCharacterPrefab;
	private GameObject _UnlockBundlePrefab;
	private GameObject _OverlayPrefab;
	private GameObject _MTXPrefab;
	private GameObject _RateThisAppPrefab;
	private GameObject _ContinuePrefab;
	/// <summary>
	/// A null prefab field doubles as the "not shown" marker for the intro overlay and the spinner:
	/// their Load methods build the screen only while it is null, and their Unload methods reset it
	/// to null.
	/// </summary>
	private GameObject _goIntroOverlayPrefab = null;
	private GameObject _goSpinnerPrefab = null;

	public CameraController BackgroundCamera;
	private Camera _gameCamera;
	private UICamera _UICamera;
	public UIPanel RootPanel;
	private GameObject _HUDPrefab;
	/// <summary>
	/// Screen instances pair with the prefab field of the same name; most Unload methods destroy
	/// the instance and null the prefab reference.
	/// </summary>
	private GameObject _HUDScreen;
	private GameObject _CurrentPrefab;
	private GameObject _CurrentScreen;
	private GameObject _PopupScreen;
	private GameObject _HintScreen;
	private GameObject _WorldScreen;
	private GameObject _UnlockCharacterScreen;
	private GameObject _UnlockBundleScreen;
	private GameObject _OverlayScreen;
	private GameObject _MTXScreen;
	private GameObject _RateThisAppScreen;
	private GameObject _ContinueScreen;
	private GameObject _goIntroOverlayScreen = null;
	private GameObject _goSpinnerScreen = null;
	/// <summary>
	/// Component on goFadeScrim; CanPause and InLoadingGame_Update both wait on Scrim.IsFading().
	/// </summary>
	private ScreenScrim Scrim;

	private GameObject _BackgroundFX;
	private GameObject _FrontendBackground;
	private GameObject _FrontendBackgroundPrefab;
	/// <summary>
	/// Set by LoadTutorial, then run and cleared once by DismissTutorial.
	/// </summary>
	private OnDismissTutorial TutorialDismissCallback;
	private Controller MainController;
	/// <summary>
	/// Tracks whether this controller paused game time; LoadHint refuses to open while it is true,
	/// and CanPause and InPause report it.
	/// </summary>
	private bool _isPaused = false;
	/// <summary>
	/// ProcessGameAssetsLoading advances only while both this and TileTypes.asyncLoadInProgress are
	/// false; InLoadingGame_Start and OnNetworkError reset it.
	/// </summary>
	private bool _tuningLoadInProgress = false;

	public static bool OneTips = false;
	public static bool openScreen=false;

	/// <summary>
	/// True from LoadIntroOverlay until UnloadIntroOverlay; it blocks CanPause and makes a 'title'
	/// exit unload the overlay first.
	/// </summary>
	private bool bIntroOverlayIsVisible = false;

	/// <summary>
	/// States to return to when a side screen closes; PushBranch adds the current state and
	/// PopBranch removes the newest.
	/// </summary>
	private List<State> _branchStack;
	#endregion

	#region Methods

	/// <summary>
	/// Protected, so instances come from the scene component and are reached through GetInstance.
	/// </summary>
	protected UIController() { }

	public static UIController GetInstance() {
		return _instance;
	}

	/// <summary>
	/// Keeps one instance: a second copy destroys its own GameObject and leaves _instance alone,
	/// and the editor camera object is removed at runtime.
	/// </summary>
	protected void Awake() {
		// As this object is persisted throughout the life of this set of scenes, if it choses to destroy itself
		// we need to ensure that we don't set _instance to point to this destroyed object.
		if(_instance != null && _instance != this) {
			GameObject.Destroy(this.gameObject);
			return;
		}

		_instance = this;

		GameObject.Destroy(goEditorCamera);
	}
	/// <summary>
	/// Registered as UICamera.onCustomInput in Start; its only effect is to clear stopAllInputs
	/// when it is set.
	/// </summary>
	public void myCustomInput()
	{
		if(stopAllInputs)
		{
			stopAllInputs = false;
			return;
		}
	}


	// Use this for initialization
	protected override void Start () {
		base.Start();
        LoadingUmeng();
        // The date is read once here, so a session that runs past midnight keeps the earlier day
        // for the gift checks.
        dayTime = DateTime.Now;
		InventoryConnect = GameObject.Find("/Inventory").GetComponent<Inventory>();
		MainController = GetComponent<Controller>();

		UICamera.onCustomInput = myCustomInput;

		// The frontend camera starts at the title pan target, and the JG_JapaneseGarden background
		// is loaded inactive until ShowBackground activates it.
		BackgroundCamera.transform.position = GameObject.Find("CameraPanTarget_Title").transform.position;
		_LoadBackgroundForWorld("JG_JapaneseGarden");

		// The scrim starts clear and the loading indicator hidden, so the first screen is visible
		// without a fade.
		Scrim = goFadeScrim.GetComponent<ScreenScrim>();
		Scrim.SetToClear();

		StopLoadingAnimation();

		GameObject goCamera = GameObject.Find("Main Camera");
		_gameCamera = goCamera.GetComponent<Camera>();


		GameObject goUICamera = GameObject.Find("Camera (HUD)");
		_UICamera = goUICamera.GetComponent<UICamera>();

		// we disable multi-touch to avoid having the UI register multiple touches
		_UICamera.allowMultiTouch = false;

		_BackgroundFX = GameObject.Find("UIFX");

		// The branch stack must exist before the first state change, because MoveForward and
		// MoveBackward read it.
		_branchStack = new List<State>(3);

		// InBoot_Start immediately moves on to InTitle.
		currentState = State.InBoot;

		// Network failures reported by Rest go to OnNetworkError, which can restart the level
		// load.
		Rest.ErrorCallback = OnNetworkError;
	}
    /// <summary>
    /// 初始化友盟统计
    /// </summary>
    private void LoadingUmeng()
    {
        string key = "YOUR_UMENG_APP_KEY";
        // Starts Umeng analytics with the app key and the channel_14 identifier.
        Umeng.Analytics.StartWithAppKeyAndChannelId(key, channel_14);
    }
	private void InitializeGameAssetsLoading() {
		// Resets to step 0, so the next ProcessGameAssetsLoading call advances to LOADING_TUNING.
		_assetLoadingStep = AssetLoadingSteps.NOT_STARTED;
	}

	/// <summary>
	/// Advances at most one step per call, and only while no tile or tuning load is still running,
	/// so each step's work lands in its own call. Trace from NOT_STARTED: call 1 reaches
	/// LOADING_TUNING (no work), call 2 LOADING_TUNING_ERROR (no case, no work), calls 3 to 7 run
	/// tiles, decorations, level, UI and camera, and call 8 reaches FADE_TO_BLACK, which fades in
	/// and jumps to FINISHED.
	/// </summary>
	private void ProcessGameAssetsLoading() {
		if(!TileTypes.asyncLoadInProgress && !_tuningLoadInProgress) {
			_assetLoadingStep++;
			switch(_assetLoadingStep) {
			case AssetLoadingSteps.LOADING_TUNING:
				// done async
				break;
			// Tile assets depend on the current world and level flow, so they load before the
			// decorations and the level itself.
			case AssetLoadingSteps.LOADING_TILES:
				LevelFlow flow = MainController.GetLevelFlow();
				string world = MainController.GetWorld();
				TileTypes.LoadCommonTileAssets(world, flow);
				break;
			case AssetLoadingSteps.LOADING_DECORATIONS:
				TileTypes.LoadTileDecorationAssets();
				break;
			case AssetLoadingSteps.LOADING_LEVEL:
				MainController.LoadCurrentLevel();
				break;
			case AssetLoadingSteps.LOADING_UI:
				// LoadIntroOverlay pauses game time, so the level stays frozen until the intro
				// overlay is dismissed.
				LoadHUD();
				LoadIntroOverlay();
				break;
			case AssetLoadingSteps.LOADING_TUTOR:
				// The camera needs the loaded level's bounds, so it is set up only after
				// LOADING_LEVEL.
				SetupGameCamera();
				break;
			case AssetLoadingSteps.FADE_TO_BLACK:
				StopLoadingAnimation();
				FadeFromBlack();
				// Assigned directly; counting past FADE_TO_BLACK would give 9, not FINISHED.
				_assetLoadingStep = AssetLoadingSteps.FINISHED;
				break;
			}
		}
	}

	/// <summary>
	/// Copies the level bounds from the game controller into the background camera, then starts
	/// panning toward the player.
	/// </summary>
	private void SetupGameCamera() {
		Vector2 min = new Vector2();
		Vector2 max = new Vector2();
		MainController.GetGameController().GetLevelBounds(ref min, ref max);
		BackgroundCamera.SetLevelBounds(min, max);
		BackgroundCamera.StartPan(PanTarget.Player);
	}
				   
	/// <summary>
	/// Reverses game loading in order: HUD and tutorial overlay first, then the level and its tile
	/// and decoration assets. Last, it shows the frontend background, pans to level select and
	/// destroys the current screen.
	/// </summary>
	private void UnloadGameAssets() {
		UnloadHUD();
		UnloadTutorialOverlay();
		MainController.GetGameController().DeinitLevel();
		MainController.GetGameController().enabled = false;
		TileTypes.UnloadAllTileAssets();
		TileTypes.UnloadAllDecorationAssets();

		ShowBackground();
		BackgroundCamera.StartPan(PanTarget.LevelSelect);
		UnloadScreen();
	}

	/// <summary>
	/// Inputs are disabled here and the fade does not re-enable them; the next state's _Start or
	/// the caller turns them back on.
	/// </summary>
	public void FadeToBlack(FadeCallback fadeCompleted = null) {
		InputCtrl.DisableInputs();

		fadeCallback = fadeCompleted;

		Scrim.FadeToBlack();

		//End Fade should be called via an animation tied to the scrim
	}

	/// <summary>
	/// Unlike FadeToBlack, this leaves inputs as they are.
	/// </summary>
	public void FadeFromBlack(FadeCallback fadeCompleted = null) {
		fadeCallback = fadeCompleted;

		Scrim.FadeFromBlack();

		//End Fade should be called via an animation tied to the scrim
	}

	/// <summary>
	/// The field is cleared before the call, so a callback that starts another fade can register
	/// its own callback without it being wiped afterwards; with no callback, nothing happens.
	/// </summary>
	public void EndFade() {
		FadeCallback callback = fadeCallback;
		fadeCallback = null;

		if(callback != null) {
			callback();
		}
	}

	#region Custom State functions
	/// <summary>
	/// Boot does no work of its own and goes straight to the title state.
	/// </summary>
	private void InBoot_Start() {
		currentState = State.InTitle;
		InputCtrl.EnableInputs();
	}

	private void InTitle_Start() {
		SoundManager.PlayMusic(SoundManager.Music.MENU);
		LoadScreen("Title Screen");
		InputCtrl.EnableInputs();
	}

	/// <summary>
	/// Every _End that calls UnloadScreen destroys only the latest screen from LoadScreen, so each
	/// _Start/_End pair must stay balanced.
	/// </summary>
	private void InTitle_End() {
		UnloadScreen();
	}

	/// <summary>
	/// Picks the first panel of world select from stored flags; PlayerPrefs.GetInt returns 0 for
	/// keys never written, so each zero check below means "not yet recorded".
	/// </summary>
	private void InWorldSelect_Start() {
		Debug.Log("--------------------------------StartGame-----------Data-----------------------------");
		Inventory inventory = GameObject.Find("/Inventory").GetComponent<Inventory>();
		 // First run: the inventory is reset once, and a non-zero marker is stored so it is not
		 // reset again.
		 if (PlayerPrefs.GetInt("flag1")==0)
         {
            inventory.ResetAll();
            PlayerPrefs.SetInt("flag1",888);
         }
        // Records the day of month of the first visit in 'newTime'; SetNewPlayerScreenActive
        // compares against it.
        if (PlayerPrefs.GetInt("newPlayer")==0)
        {
            PlayerPrefs.SetInt("newPlayer", 1024);
            PlayerPrefs.SetInt("newTime", dayTime.Day);
		}
		
      // A new day of month opens the daily gift, and the world-select screen is loaded later by
      // the gift flow instead of here. Example: stored 14, today the 15th, so the gift shows and
      // 15 is stored.
      if (PlayerPrefs.GetInt("DayTime") ==0 ||PlayerPrefs.GetInt("DayTime") !=dayTime.Day)
		{
            PlayerPrefs.SetInt("DayTime",dayTime.Day);
			
			everyDayGift.SetActive(true);
            Debug.Log("go---------------everyday----------------------here-----------");
        }
        else
        {
            // 123 in 'StaminaMax' is the value BuyVIPLBSucceeds stores, so VIP buyers skip the VIP
            // offer.
            if(PlayerPrefs.GetInt("StaminaMax") == 123)
            {
                LoadScreen("WorldSelect Screen");
            }
            else if(UIController.isFirstVip)
            {
                   SetNewPlayerScreenActive();
            }
			else
			{
					LoadScreen("WorldSelect Screen");
			}
            Debug.Log("--------------------go-------------------------------------here-----------");
        }

        // The background and camera pan run on every path, including while a gift panel is open.
        ShowBackground();
		BackgroundCamera.StartPan(PanTarget.WorldSelect, true);
		InputCtrl.EnableInputs();
	}

	/// <summary>
	/// Button handler for the daily gift: disables getBtn so it cannot be pressed twice, then runs
	/// EveryDay after half a second.
	/// </summary>
	public void CloseEveryDay()
	{
		ShowEveryDayGift.isEveryDayClick = true;
		getBtn.isEnabled=false;
		Invoke("EveryDay",0.5f);
		SoundManager.PlaySfx("UI/SFX/Select");
	}

    /// <summary>
    /// Closes the daily gift and re-enables its button; VIP players get promptBox (closed by
    /// CloseGiftSreen), and others go on to the VIP-offer check.
    /// </summary>
    private void EveryDay()
    {
        everyDayGift.SetActive(false);
		getBtn.isEnabled = true;
        if (PlayerPrefs.GetInt("StaminaMax") == 123)
        {
            this.promptBox.SetActive(true);
        }
        else
        {
            SetNewPlayerScreenActive();
        }
        Debug.Log("-------------------EveryDay------------------------------here-----------");
    }
    /// <summary>
    /// Shows the VIP offer only when today's day of month differs from the one stored on the first
    /// visit, so on the first day the player goes straight to world select. Example: newTime 3 and
    /// today the 3rd loads the world-select screen.
    /// </summary>
    private void SetNewPlayerScreenActive()
    {
        if (PlayerPrefs.GetInt("newTime") != dayTime.Day)
        {

            vipGift.SetActive(true);
        }
        else
        {
            LoadScreen("WorldSelect Screen");
        }
    }
    /// <summary>
    /// Closes promptBox, adds 80 Premium to the inventory, then loads the world-select screen.
    /// </summary>
    public void CloseGiftSreen()
    {
        SoundManager.PlaySfx("UI/SFX/Select");
        this.promptBox.SetActive(false);
        this.InventoryConnect.AddItem(TileId.Premium, 80);
        this.LoadScreen("WorldSelect Screen");
    }

    /// <summary>
    /// Grants the super-gift contents and reports the payment to Umeng. It then hides the panel and
    /// sets Time.timeScale back to 1, undoing the freeze from ActionSuperGift, and saves
    /// PlayerPrefs at once.
    /// </summary>
    private void BuyCZLBSucceeds()
    {
        Inventory inventory = GameObject.Find("/Inventory").GetComponent<Inventory>();
        Umeng.GA.Pay(20, Umeng.GA.PaySource.YDMG, "chaozhilibao", 1, 0);
        inventory.AddItem(TileId.StopTime, 2);
        inventory.AddItem(TileId.Score2x, 2);
        inventory.AddItem(TileId.Dynamite,3);
        inventory.AddItem(TileId.FreeFloat,3);
        inventory.AddItem(TileId.Premium,100);
        superGift.SetActive(false);
        Time.timeScale = 1;
        PlayerPrefs.Save();
        Debug.Log("----------------------------------------Buy--------CZLB-------------over------------------------");
    }


	/// <summary>
	/// Polls the static and scVars flags once per frame; each handled flag is reset in the same
	/// block, so every setting of a flag is acted on once.
	/// </summary>
	protected override void Update(){
		base.Update();

		if(isSuperGift)
		{
			// A copy of tips is placed at the screen centre in pixels and destroyed after 1.5
			// seconds, and ActionSuperGift runs after the same delay. timeScale is set to 1 first
			// because Invoke waits in scaled time.
			GameObject go = Instantiate(tips);
			go.SetActive(true);
			go.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0);
			Destroy(go,1.5f);
			Time.timeScale = 1;
			Invoke("ActionSuperGift",1.5f);
			isSuperGift = false;
		}
		if(isTipsPanel)
		{
            tipsPanel.SetActive (true);
           
            isTipsPanel = false;
		}
		if(isVipShow)
		{
			vipGift.SetActive(true);
			isVipShow = false;
		}
		if(isCoin)
		{
			goldPanel.SetActive(true);
			isCoin = false;
		}
        // Purchase results: each scVars flag triggers its matching grant method once and is then
        // cleared.
        if(scVars.isTSZJLBBuyOk)
        {
            this.BuyCZLBSucceeds();
            scVars.isTSZJLBBuyOk = false;
        }
        if (scVars.isTSVIPBuyOk)
        {
            this.BuyVIPLBSucceeds();
            scVars.isTSVIPBuyOk = false;
        }
		if(scVars.isSanShiBuyGiftOk)
		{
			Debug.Log("==========isSanShiBuyOk=======");
			BuyCoinSucceeds();
            scVars.isSanShiBuyGiftOk = false;
		}
	}

	/// <summary>
	/// Sets the static Continue.LoadingScreen flag to true.
	/// </summary>
	public void wating()
	{
		Continue.LoadingScreen = true;
	}


	/// <summary>
	/// Starts a purchase through AndroidManager with request 4 and records its name in both scVars
	/// and PlayerPrefs 'buyName'; the items are granted separately by BuyCoinSucceeds when Update
	/// sees scVars.isSanShiBuyGiftOk.
	/// </summary>
	public void BuyCoin_30y()
	{
		SoundManager.PlaySfx("UI/SFX/Select");
		AndroidManager.GetInstance().GetJavaFunc(4);
        scVars.buyName = "30yuanHJGift";
        PlayerPrefs.SetString("buyName", "30yuanHJGift");
        scVars.payNumb = 4;
	}
	

    /// <summary>
    /// Adds 400 Premium to the inventory and the same amount to the '_Premium' PlayerPrefs value
    /// (120 stored becomes 520). It then resumes time and calls MoveForward("continue"), which from
    /// InContinue returns to InGame with a respawn and from InGame opens InContinue.
    /// </summary>
    private void BuyCoinSucceeds()
    {
        Inventory inventory = GameObject.Find("/Inventory").GetComponent<Inventory>();
        Umeng.GA.Pay(30, Umeng.GA.PaySource.YDMG, 400);
        goldPanel.SetActive(false);
        _ContinuePrefab = null;
        MainController.ResumeTime();
        _isPaused = false;
        inventory.AddItem(TileId.Premium, 400);
        PlayerPrefs.SetInt("_Premium", PlayerPrefs.GetInt("_Premium") + 400);
        Debug.Log("----------------------------------------Buy-----Coin_400------Succeeds-------------------------------------");
        MoveForward("continue");
    }

    /// <summary>
    /// Closing the coin panel resumes time and takes 'level', which from InContinue or InPause goes
    /// through InLoadingFrontend to level select.
    /// </summary>
    public void CloseCoinPanel()
	{
		goldPanel.SetActive(false);
		SoundManager.PlaySfx("UI/SFX/Cancel");
        MainController.ResumeTime();
        _isPaused = false;
        MoveForward("level");
    }

	/// <summary>
	/// Starts the super-gift purchase with request 6; the grant comes from BuyCZLBSucceeds when
	/// Update sees scVars.isTSZJLBBuyOk.
	/// </summary>
	public void BuySuperGift()
	{
		SoundManager.PlaySfx("UI/SFX/Select");
		AndroidManager.GetInstance().GetJavaFunc(6);
        scVars.buyName = "20yuantCZLBM";
        PlayerPrefs.SetString("buyName", "20yuantCZLBM");
        scVars.payNumb = 6;
        Debug.Log("----------------------------------------Umeng-----------------------over------------------------");
    }

	/// <summary>
	/// Shows the super gift and freezes the game with Time.timeScale 0.
	/// </summary>
	private void ActionSuperGift()
	{
		superGift.SetActive(true);
		Time.timeScale = 0;
	}

	/// <summary>
	/// Closing the super gift sets the static ScreenHUD.isGold flag.
	/// </summary>
	public void CloseSuperGift()
	{
		superGift.SetActive(false);
		SoundManager.PlaySfx("UI/SFX/Cancel");
		ScreenHUD.isGold = true;
	}

	public void CloseTipsPanel()
	{
		tipsPanel.SetActive(false);
		SoundManager.PlaySfx("UI/SFX/Cancel");
		ScreenLevelSelect screenLevelSelect = new ScreenLevelSelect();
		screenLevelSelect.ActionStore ();
	}




	private void InWorldSelect_End() {
		UnloadScreen();
	}

	/// <summary>
	/// Shows the one-time reward panel when 'guoguan' is still 0 and isGuoGuan was raised;
	/// otherwise it goes straight to the world-complete screen.
	/// </summary>
	private void InWorldComplete_Start() {
        if(PlayerPrefs.GetInt("guoguan") == 0 && isGuoGuan)
        {
            guoGuanPrice.SetActive(true);
            isGuoGuan = false;
        }
        else
        {
            InWorldComplete_My();
        }		
	}
    /// <summary>
    /// Claims the reward: marks 'guoguan' so the panel never shows again and raises stored stamina
    /// to at least 30 (12 becomes 30, 45 stays 45). It adds 50 Premium to both the inventory and
    /// '_Premium', then shows the world-complete screen.
    /// </summary>
    public void CloseGuoGuan()
    {
        guoGuanPrice.SetActive(false);
        PlayerPrefs.SetInt("guoguan", 10000);
        if(PlayerPrefs.GetInt("_Stamina")<30)
        {
            PlayerPrefs.SetInt("_Stamina", 30);
        }
        InventoryConnect.AddItem(TileId.Premium , 50);
        PlayerPrefs.SetInt("_Premium", PlayerPrefs.GetInt("_Premium") + 50);
        InWorldComplete_My();
    }
    /// <summary>
    /// Shared tail of the world-complete flow: loads the screen, shows the background, fades in and
    /// enables inputs.
    /// </summary>
    private void InWorldComplete_My()
    {
        LoadScreen("WorldComplete Screen");
        ShowBackground();
        FadeFromBlack();
        InputCtrl.EnableInputs();
    }

	private void InWorldComplete_End() {
		UnloadScreen();
	}

	/// <summary>
	/// The EventDungeon level flow uses its own level-select prefab; every other flow gets the
	/// standard one.
	/// </summary>
	private void InLevelSelect_Start() {
        if(MainController.GetLevelFlow().name == "EventDungeon"){
            Debug.Log(MainController.GetLevelFlow().name);
            LoadScreen("Event - LevelSelect Screen");
        }else{
		    LoadScreen("LevelSelect Screen");
        }
		ShowBackground();
		BackgroundCamera.StartPan(PanTarget.LevelSelect, true);
		InputCtrl.EnableInputs();
	}

	private void InLevelSelect_End() {
		UnloadScreen();
	}

	/// <summary>
	/// Entry into a level: calls MinusCurrentIntents(5) when the PlayerPrefs key formed from the
	/// flow name plus "Vit" is 0 (a flow named Cave1 reads "Cave1Vit"). It then deletes two
	/// per-level keys and starts the step loader.
	/// </summary>
	private void InLoadingGame_Start() {
		
		string caveName = MainController.GetLevelFlow().name;
        if (PlayerPrefs.GetInt(caveName + "Vit") == 0) {
            ShowIentens._instance.MinusCurrentIntents(5);
        }
        PlayerPrefs.DeleteKey("FDJ");
        PlayerPrefs.DeleteKey("CompletedCooldown_Update");
        StartLoadingAnimation();

		HideBackground();
		SoundManager.PlayMusic(SoundManager.Music.START_GAME);

		// Both busy flags are cleared before the first step, so ProcessGameAssetsLoading is not
		// blocked by a load left over from an earlier attempt.
		TileTypes.asyncLoadInProgress = false;
		_tuningLoadInProgress = false;
		InitializeGameAssetsLoading();
	}

	/// <summary>
	/// Runs one loading step per update until FINISHED, then waits for the fade to end. MoveForward
	/// with an empty string then falls into InLoadingGame's final else and enters InGame.
	/// </summary>
	private void InLoadingGame_Update() {
		if(_assetLoadingStep != AssetLoadingSteps.FINISHED) {
			ProcessGameAssetsLoading();
			return;
		}

		if(!Scrim.IsFading()) {
			MoveForward(string.Empty);
		}
	}

	/// <summary>
	/// StartGame sets up the camera again and enables the game controller as the loading state
	/// ends.
	/// </summary>
	private void InLoadingGame_End() {
		StartGame();
	}

	/// <summary>
	/// Error handler for the loading state: a false result clears the network-popup flag and takes
	/// the title path, which from InLoadingGame deinitialises the level and lands on world select.
	/// </summary>
	private void InLoadingGame_Error(bool bResult) {
		if(!bResult) {
			scVars.bNetworkErrorPopupVisible = false;
			MoveForward("title");
		}
	}

	/// <summary>
	/// Leaving a level: the pause flag is cleared and all game assets are unloaded while the
	/// loading indicator is visible.
	/// </summary>
	private void InLoadingFrontend_Start() {
		_isPaused = false;
		StartLoadingAnimation();
		UnloadGameAssets();
	}

	/// <summary>
	/// The frontend load finishes within one update, since MoveForward here switches to
	/// stateAfterLoading.
	/// </summary>
	private void InLoadingFrontend_Update() {
		MoveForward(string.Empty);
	}

	/// <summary>
	/// Hides the indicator and fades in on whatever state stateAfterLoading chose.
	/// </summary>
	private void InLoadingFrontend_End() {
		StopLoadingAnimation();
		FadeFromBlack();
	}

	/// <summary>
	/// Used after loading and by the 'next' and 'replay' results paths: it bounds the camera to the
	/// level, readies and enables the game controller, and forces InGame.
	/// </summary>
	private void StartGame() {
		SetupGameCamera();
		MainController.GetGameController().ReadyToStart();
		MainController.GetGameController().enabled = true;
		_isPaused = false;
		currentState = State.InGame;
	}

	/// <summary>
	/// Called when the intro overlay closes. It shows the level's tutorial popup (setting
	/// _isPaused) and the tutorial overlay when MainController returns non-empty names for them. It
	/// also shows a "Tutorial Move" popup when 'WorldLevel' and 'OneGameSreen' both hold the values
	/// checked below.
	/// </summary>
	public void LoadTutorialPopupForLevel() {
		if(MainController.GetLevelTutorial() != string.Empty) {
			LoadTutorial(MainController.GetLevelTutorial(), null);
			Debug.Log("+++++++++++++++GetLevelTutorial+++++++++++++"+MainController.GetLevelTutorial());
			_isPaused = true;
		}

		if(MainController.GetLevelTutorialOverlay() != string.Empty) {
			LoadTutorialOverlay(MainController.GetLevelTutorialOverlay());
			Debug.Log("+++++++++++++++GetLevelTutorialOverlay+++++++++++++" + MainController.GetLevelTutorialOverlay());
		}
        if(PlayerPrefs.GetInt("WorldLevel") == 2 && PlayerPrefs.GetInt("OneGameSreen") == 1000)
        {
            LoadTutorial("Tutorial Move", null);
        }
	}

	/// <summary>
	/// Multi-touch is allowed only while playing; InGame_End and InContinue_Start turn it off
	/// again.
	/// </summary>
	private void InGame_Start() {
		_UICamera.allowMultiTouch = true;
		InputCtrl.EnableInputs();
	}

	/// <summary>
	/// Sends the player to the gacha screen when GachaManager reports any tokens and to the results
	/// screen otherwise; the camera then zooms out at once.
	/// </summary>
	public void FinishLevel() {
		WorldsInfo worlds = WorldsInfo.Load();
		string caveID = MainController.GetCave();
		int stars = MainController.GetGameController().GetStars();
		CaveInfo info = worlds.GetCaveInfo(caveID);
		int current = MainController.GetLevel();
		if((caveID.Equals("Tutorial") && current >= 15)||!caveID.Equals("Tutorial")){
			Debug.Log("FinishLevel================");
			if (GachaManager.GetInstance().TotalTokens() == 0) {
				MoveForward("results");
			} else {
				MoveForward("gacha");
			}
		}
        else
        {
            if (GachaManager.GetInstance().TotalTokens() == 0)
            {
                MoveForward("results");
            }
            else
            {
                MoveForward("gacha");
            }
        }
		BackgroundCamera.ZoomOutInstant();
	}

	private void InGame_End() {
		_UICamera.allowMultiTouch = false;
	}

	/// <summary>
	/// EventDungeon flows use their own pause prefab.
	/// </summary>
	private void InPause_Start() {
        if(MainController.GetLevelFlow().name == "EventDungeon"){
            LoadScreen("Event - Pause Screen");
        }else{
		    LoadScreen("Pause Screen");
        }
		InputCtrl.EnableInputs();
	}

	private void InPause_End() {
		UnloadScreen();
	}


	/// <summary>
	/// Freefloat hides the HUD and tutorial overlay and pauses time; InFreefloat_End restores all
	/// three in reverse order.
	/// </summary>
	private void InFreefloat_Start() {
		HideHUD();
		HideOverlay();
		LoadScreen("Freefloat Screen");
		MainController.PauseTime();
		_isPaused = true;
		InputCtrl.EnableInputs();
	}
	
	private void InFreefloat_End() {
		MainController.ResumeTime();
		_isPaused = false;
		UnloadScreen();
		ShowOverlay();
		ShowHUD();
	}

	/// <summary>
	/// Builds the results screen from the finished level's numbers. bSuggestPurchase starts as
	/// bLastLevel and is forced true on level 2 or later of an unpurchased paid-unlock world.
	/// Example: level 1 of such a world stays false unless it is the last level, while level 3
	/// becomes true.
	/// </summary>
	private void InCompletion_Start() {
		HideHUD();
		UnloadTutorialOverlay();
		LoadScreen("Results Screen");
		ShowBackground();
		BackgroundCamera.StartPan(PanTarget.LevelSelect);

		bool bDidWin = MainController.GetGameController().WonLevel();
		int stars = MainController.GetGameController().GetStars();
		int score = MainController.GetGameController().GetScore();
		int highscore = MainController.GetGameController().GetHighScore();
		int tokens = MainController.GetGameController().GetTokens();
		string newWorld = MainController.GetGameController().NewWorldUnlocked();
		int level = MainController.GetLevel();
		bool bLastLevel = MainController.IsLastLevel();
		bool bSuggestPurchase = bLastLevel;
		bool bFirstWinInCave = MainController.GetGameController().IsFirstWin();

		ScreenResults screenResults = _CurrentScreen.GetComponent<ScreenResults>();

		// CHECK IF WORLD IS PURCHASED

		WorldsInfo worlds = WorldsInfo.Load();
		string caveID = MainController.GetCave();
		CaveInfo info = worlds.GetCaveInfo(caveID);
		bool mtxLocked = CaveInfo.IsPaidUnlock(info.type) && !WorldsInfo.IsPurchased(caveID);

		if(mtxLocked && level >= 2) { // trigger on at least the second completed level of a paid world.
			bSuggestPurchase = true;
		}

		screenResults.SetStats(info, bDidWin, level, stars, score, highscore, tokens, newWorld, bSuggestPurchase, bLastLevel, bFirstWinInCave);
		FadeFromBlack();
		InputCtrl.EnableInputs();
	}

	private void InCompletion_End() {
		UnloadScreen();
	}

	/// <summary>
	/// Same frontend setup as InCompletion_Start, but with the gacha screen and no stats.
	/// </summary>
	private void InGachaEndLevel_Start() {
		HideHUD();
		UnloadTutorialOverlay();
		LoadScreen("Gacha Screen");
		ShowBackground();
		BackgroundCamera.StartPan(PanTarget.LevelSelect);
		FadeFromBlack();
		InputCtrl.EnableInputs();
	}

	private void InGachaEndLevel_End() {
		UnloadScreen();
	}


	/// <summary>
	/// Loads the "Double integral" prefab with the same end-of-level setup as the gacha screen.
	/// </summary>
	private void InSBFSEndLevel_Start() {
		HideHUD();
		UnloadTutorialOverlay();
		LoadScreen("Double integral");
		ShowBackground();
		BackgroundCamera.StartPan(PanTarget.LevelSelect);
		FadeFromBlack();
		InputCtrl.EnableInputs();
	}
	
	private void InSBFSEndLevel_End() {
		UnloadScreen();
	}

	/// <summary>
	/// Gacha opened from a menu as a branch: only the screen is loaded, with no HUD or background
	/// changes.
	/// </summary>
	private void InGachaPopup_Start() {
		LoadScreen("Gacha Screen");
		InputCtrl.EnableInputs();
	}
	private void InGachaPopup_End() {
		UnloadScreen();
	}

	private void InCharacter_Start() {
		LoadScreen("Character Screen");
		InputCtrl.EnableInputs();
	}

	private void InCharacter_End() {
		UnloadScreen();
	}
	
	private void InOptions_Start() {
		LoadScreen("Options Screen");
		InputCtrl.EnableInputs();
	}
	
	private void InOptions_End() {
		UnloadScreen();
	}

	private void InLanguage_Start() {
		LoadScreen("Language Screen");
		InputCtrl.EnableInputs();
	}

	private void InLanguage_End() {
		UnloadScreen();
	}

	private void InControls_Start() {
		LoadScreen("Control Screen");
		InputCtrl.EnableInputs();
	}
	
	private void InControls_End() {
		UnloadScreen();
	}

	private void InCredits_Start() {
		LoadScreen("Credits Screen");
		InputCtrl.EnableInputs();
	}
	
	private void InCredits_End() {
		UnloadScreen();
	}

	private void InStore_Start() {
		LoadScreen("Store Screen");
		InputCtrl.EnableInputs();
	}
	
	private void InStore_End() {
		UnloadScreen();
	}

	private void InWorldUnlocked_Start() {
		LoadScreen("WorldUnlocked");
		InputCtrl.EnableInputs();
	}
	
	private void InWorldUnlocked_End() {
		UnloadScreen();
	}

	private void InStamina_Start() {
		LoadScreen("StaminaStore");
		InputCtrl.EnableInputs();
	}
	
	private void InStamina_End() {
		UnloadScreen();
	}
	private void InDailyQuest_Start() {
		LoadScreen("TheDailyTask");
		InputCtrl.EnableInputs();
	}
	
	private void InDailyQuest_End() {
		UnloadScreen();
	}

	private void InStats_Start() {
		LoadScreen("Stats Screen");
		InputCtrl.EnableInputs();
	}
	
	private void InStats_End() {
		UnloadScreen();
	}

	private void InPrizes_Start() {
		LoadScreen("Prizes Screen");
		InputCtrl.EnableInputs();
	}

	private void InPrizes_End() {
		UnloadScreen();
	}
	
	private void InVideo_Start() {
		LoadScreen("VideoPlayer Screen");
		InputCtrl.EnableInputs();
	}
	
	private void InVideo_End() {
		UnloadScreen();
	}

	private void InSpinner_Start() {
		LoadScreen("Spinner Overlay");
		InputCtrl.EnableInputs();
	}
	
	private void InSpinner_End() {
		UnloadScreen();
	}

	/// <summary>
	/// Continue screen: multi-touch is turned off and time paused, then LoadContinue builds the
	/// screen.
	/// </summary>
	private void InContinue_Start() {
		_UICamera.allowMultiTouch = false;
		InputCtrl.EnableInputs();
		MainController.PauseTime();
		LoadContinue();
	}

	/// <summary>
	/// UnloadContinue also reports a failed level to Umeng, in addition to destroying the screen
	/// and resuming time.
	/// </summary>
	private void InContinue_End() {
		MainController.ResumeTime();
		UnloadContinue();
	}
	#endregion

	/// <summary>
	/// Pauses time and asks for 'pause'; only the InGame case of MoveForward handles it.
	/// </summary>
	public void Pause() {
		MainController.PauseTime();
		_isPaused = true;
		MoveForward("pause");
	}

	/// <summary>
	/// Pauses time without changing state, so no pause screen is loaded.
	/// </summary>
	public void PauseDJ() { // fisheye 播放的时候
		MainController.PauseTime();
		_isPaused = true;
	}

	/// <summary>
	/// Going back also restores multi-touch; pass false to leave time paused and _isPaused set.
	/// </summary>
	public void Resume(bool bResumeTime = true) {
		if(bResumeTime) {
			MainController.ResumeTime();
			_isPaused = false;
		}
		MoveBackward();

		_UICamera.allowMultiTouch = true;
	}

	/// <summary>
	/// Only screens with a UIWidget on their root are anchored to RootPanel; others keep the
	/// prefab's layout.
	/// </summary>
	private void AnchorScreenToRoot(GameObject screen) {
		UIWidget widget = screen.GetComponent<UIWidget>();
		if(widget != null) {
			widget.SetAnchor(RootPanel.transform);
		}
	}

	/// <summary>
	/// Pauses time and marks the overlay visible even when it already exists. The screen itself is
	/// built only while the prefab field is null, and it receives the level, intro stars and intro
	/// score.
	/// </summary>
	public void LoadIntroOverlay() {
		Debug.Log("++++++++++LoadIntroOverlay++++++++++++++++");
		_isPaused = true;
		MainController.PauseTime();

		bIntroOverlayIsVisible = true;
		if(null == _goIntroOverlayPrefab) {
			_goIntroOverlayPrefab = (GameObject)Resources.Load("UI/Prefabs/LevelIntro Overlay", typeof(GameObject));
			_goIntroOverlayScreen = NGUITools.AddChild(RootPanel.gameObject, _goIntroOverlayPrefab);
			AnchorScreenToRoot(_goIntroOverlayScreen);
			int stars = MainController.GetGameController().GetIntroStars();
			int score = MainController.GetGameController().GetIntroScore();
			_goIntroOverlayScreen.GetComponent<ScreenIntroOverlay>().Init(MainController.GetGameController().GetLevel(), this, stars, score);
		}
	}

	/// <summary>
	/// Dismissing the intro resumes time and forces the loader to FINISHED and the state to InGame,
	/// then shows any level tutorial. Clearing the prefab field lets the next level build a new
	/// overlay.
	/// </summary>
	public void UnloadIntroOverlay() {
		Debug.Log("++++++++++UnloadIntroOverlay++++++++++++++++");
		_isPaused = false;
		MainController.ResumeTime();

		bIntroOverlayIsVisible = false;
		GameObject.Destroy(_goIntroOverlayScreen);
		_goIntroOverlayPrefab = null;
		_assetLoadingStep = AssetLoadingSteps.FINISHED;
		currentState = State.InGame;
		LoadTutorialPopupForLevel();
	}

	/// <summary>
	/// Builds at most one spinner until UnloadSpinner clears the prefab field.
	/// </summary>
	public void LoadSpinner() {
		if(null == _goSpinnerPrefab) {
			_goSpinnerPrefab = (GameObject)Resources.Load("UI/Prefabs/Spinner Overlay", typeof(GameObject));
			_goSpinnerScreen = NGUITools.AddChild(RootPanel.gameObject, _goSpinnerPrefab);
			AnchorScreenToRoot(_goSpinnerScreen);
		}
    }

	public void UnloadSpinner() {
		GameObject.Destroy(_goSpinnerScreen);
		_goSpinnerPrefab = null;
	}


	/// <summary>
	/// The HUD is handed to the game controller, which destroys it later through DestroyHUD.
	/// </summary>
	private void LoadHUD() {
		_HUDPrefab = (GameObject)Resources.Load("UI/Prefabs/HUD Screen", typeof(GameObject));
		_HUDScreen = NGUITools.AddChild(RootPanel.gameObject, _HUDPrefab);
		AnchorScreenToRoot(_HUDScreen);
		MainController.GetGameController().SetHUD(_HUDScreen);
		ShowHUD();
	}

	/// <summary>
	/// Drops only this controller's reference; the object itself is destroyed by
	/// GameController.DestroyHUD.
	/// </summary>
	private void UnloadHUD() {
		_HUDScreen = null;
		MainController.GetGameController().DestroyHUD();
	}

	private void ShowHUD() {
		if(_HUDScreen != null) {
			_HUDScreen.SetActive(true);
		}
	}

	private void HideHUD() {
		if(_HUDScreen != null) {
			_HUDScreen.SetActive(false);
		}
	}

	/// <summary>
	/// Null when no HUD is loaded, for example on frontend screens after UnloadHUD.
	/// </summary>
	public ScreenHUD GetHud() {
		if(_HUDScreen != null) {
			return _HUDScreen.GetComponent<ScreenHUD>();
		}
		return null;

	}
	/// <summary>
	/// Loads "UI/Prefabs/" plus the name from Resources, adds it under RootPanel and anchors it.
	/// Only the latest instance is kept in _CurrentScreen, so UnloadScreen destroys just that one.
	/// </summary>
	public void LoadScreen(string prefab) {
		_CurrentPrefab = (GameObject)Resources.Load("UI/Prefabs/" + prefab, typeof(GameObject));
		_CurrentScreen = NGUITools.AddChild(RootPanel.gameObject, _CurrentPrefab);
		AnchorScreenToRoot(_CurrentScreen);
	}
    //为了教学使用的
    public void MyLoadScreen(string prefab)
    {
        teachObj = (GameObject)Resources.Load("UI/Prefabs/" + prefab, typeof(GameObject));
        nowObj = NGUITools.AddChild(RootPanel.gameObject, teachObj);
        AnchorScreenToRoot(nowObj);
    }

	/// <summary>
	/// Destroy takes effect at the end of the frame, so the log still prints the object.
	/// </summary>
	private void UnloadScreen() {
		GameObject.Destroy(_CurrentScreen);
		_CurrentPrefab = null;
		Debug.Log(_CurrentScreen);
	}

    /// <summary>
    /// Generic two-button popup. Its instance goes into _PopupScreen, which is shared with every
    /// other popup and the tutorial popup, so UnloadPopup closes whichever was opened last.
    /// </summary>
    public Transform LoadPopup(string title, string message, string yes, string no, GenPop.GenPopCallback callback, bool bLocalize = true) {
		Debug.Log("=========LoadPopup=================");
        _PopupPrefab = (GameObject)Resources.Load("UI/Prefabs/Gen Popup", typeof(GameObject));
        _PopupScreen = NGUITools.AddChild(RootPanel.gameObject, _PopupPrefab);
		AnchorScreenToRoot(_PopupScreen);
        GenPop gp = _PopupScreen.GetComponent<GenPop>();
        gp.SetPopup(title, message, yes, no, bLocalize);
        gp.SetCallback(callback);
		return _PopupScreen.transform;
    }

    /// <summary>
    /// Variant with no text or callback, raised 3000 in depth so it draws above screens added
    /// normally.
    /// </summary>
    public void LoadPopupNew() {
        _PopupPrefab = (GameObject)Resources.Load("UI/Prefabs/Gen PopupNew", typeof(GameObject));
        _PopupScreen = NGUITools.AddChild(RootPanel.gameObject, _PopupPrefab);
        NGUITools.AdjustDepth(_PopupScreen, 3000);
        AnchorScreenToRoot(_PopupScreen);
    }
    public Transform LoadPopupPause()
    {
        _PopupPrefab = (GameObject)Resources.Load("UI/Prefabs/Gen PopupOne", typeof(GameObject));
        _PopupScreen = NGUITools.AddChild(RootPanel.gameObject, _PopupPrefab);
        AnchorScreenToRoot(_PopupScreen);
        return _PopupScreen.transform;
    }

	/// <summary>
	/// Same as LoadPopup, but with the event network prefab and raised 3000 in depth.
	/// </summary>
	public Transform LoadNetworkPopup(string title, string message, string yes, string no, GenPop.GenPopCallback callback, bool bLocalize = true) {
		_PopupPrefab = (GameObject)Resources.Load("UI/Prefabs/Event Network Popup", typeof(GameObject));
		_PopupScreen = NGUITools.AddChild(RootPanel.gameObject, _PopupPrefab);
		NGUITools.AdjustDepth(_PopupScreen, 3000);
		AnchorScreenToRoot(_PopupScreen);
		GenPop gp = _PopupScreen.GetComponent<GenPop>();
		gp.SetPopup(title, message, yes, no, bLocalize);
		gp.SetCallback(callback);
		return _PopupScreen.transform;

	}

	public Transform LoadEventPopup(string title, string message, string yes, string no, GenPop.GenPopCallback callback, bool bLocalize = true) {
		_PopupPrefab = (GameObject)Resources.Load("UI/Prefabs/Gen Popup", typeof(GameObject));
		_PopupScreen = NGUITools.AddChild(RootPanel.gameObject, _PopupPrefab);
		NGUITools.AdjustDepth(_PopupScreen, 3000);
		AnchorScreenToRoot(_PopupScreen);
		GenPop gp = _PopupScreen.GetComponent<GenPop>();
		gp.SetPopup(title, message, yes, no, bLocalize);
		gp.SetCallback(callback);
		return _PopupScreen.transform;

	}



	/// <summary>
	/// Destroys whichever popup last set _PopupScreen.
	/// </summary>
	public void UnloadPopup() {
		GameObject.Destroy(_PopupScreen);
		_PopupPrefab = null;
	}

	/// <summary>
	/// Ignored while _isPaused is set, for example during the intro overlay or freefloat, so a hint
	/// never stacks over another pause.
	/// </summary>
	public void LoadHint() {
		if(!_isPaused) {
			MainController.PauseTime();
			_isPaused = true;
			_HintPrefab = (GameObject)Resources.Load("UI/Prefabs/HintPopup", typeof(GameObject));
			_HintScreen = NGUITools.AddChild(RootPanel.gameObject, _HintPrefab);
			AnchorScreenToRoot(_HintScreen);
		}
	}

	/// <summary>
	/// Resumes time and clears _isPaused even if no hint was open.
	/// </summary>
	public void UnloadHint() {
		GameObject.Destroy(_HintScreen);
		_HintPrefab = null;
		MainController.ResumeTime();
		_isPaused = false;
	}

	/// <summary>
	/// WorldInfo gets its data before being anchored; target is passed through to SetWorld.
	/// </summary>
	public Transform LoadWorldInfo(CaveInfo info, bool locked, bool lastLocked, string charmToUnlock, int required, int collected, IWorldPanel target) {
		_WorldPrefab = (GameObject)Resources.Load("UI/Prefabs/WorldInfo", typeof(GameObject));
		_WorldScreen = NGUITools.AddChild(RootPanel.gameObject, _WorldPrefab);

		IWorldInfo iw = _WorldScreen.GetComponent<WorldInfo>();
		Debug.Log("========LoadWorldInfo=============");
		iw.SetWorld(info, locked, lastLocked, charmToUnlock, required, collected, target);
		AnchorScreenToRoot(_WorldScreen);
		return _WorldScreen.transform;
	}

	public void UnloadWorldInfo() {
		GameObject.Destroy(_WorldScreen);
		_WorldPrefab = null;
	}

	public void LoadMTX() {
	}

	public void UnloadMTX() {
		GameObject.Destroy(_MTXScreen);
		_MTXPrefab = null;
	}

	public void LoadUnlockCharacter(string characterID, string charm) {
		_UnlockCharacterPrefab = (GameObject)Resources.Load("UI/Prefabs/Unlock Character", typeof(GameObject));
		_UnlockCharacterScreen = NGUITools.AddChild(RootPanel.gameObject, _UnlockCharacterPrefab);
		AnchorScreenToRoot(_UnlockCharacterScreen);
		UnlockCharacter ucc = _UnlockCharacterScreen.GetComponent<UnlockCharacter>();
		ucc.SetInfo(characterID, charm);
	}

	public void UnloadUnlockCharacter() {
		GameObject.Destroy(_UnlockCharacterScreen);
		_UnlockCharacterPrefab = null;
	}

	public void LoadUnlockBundle(string bundleID, string charm) {
		_UnlockBundlePrefab = (GameObject)Resources.Load("UI/Prefabs/Event - Unlock Bundle", typeof(GameObject));
		_UnlockBundleScreen = NGUITools.AddChild(RootPanel.gameObject, _UnlockBundlePrefab);
		AnchorScreenToRoot(_UnlockBundleScreen);
		UnlockBundle ub = _UnlockBundleScreen.GetComponent<UnlockBundle>();
		ub.SetInfo(bundleID, charm);
	}
	
	public void UnloadUnlockBundle() {
		GameObject.Destroy(_UnlockBundleScreen);
		_UnlockBundlePrefab = null;
	}

	public Transform LoadRateThisApp() {
		_RateThisAppPrefab = (GameObject)Resources.Load("UI/Prefabs/Rate This App", typeof(GameObject));
		_RateThisAppScreen = NGUITools.AddChild(RootPanel.gameObject, _RateThisAppPrefab);
		AnchorScreenToRoot(_RateThisAppScreen);
		return _RateThisAppScreen.transform;
	}

	public void UnloadRateThisApp() {
		GameObject.Destroy(_RateThisAppScreen);
		_RateThisAppPrefab = null;
	}

	/// <summary>
	/// bKilled is true when time remained on the clock, so the death came from something other than
	/// the timer. It is set on the loaded prefab before the instance is created from it.
	/// </summary>
	public void LoadContinue() {
		Debug.Log("LoadContinue>>>>>>>>>>>>>>>>>>>>>>>");
		bool bKilled = (GameController.GetInstance().GetTimeLeft() > 0); // hack because we call this before we clear m_gameState
		_ContinuePrefab = (GameObject)Resources.Load("UI/Prefabs/Continue", typeof(GameObject));
		Continue cont = _ContinuePrefab.GetComponent<Continue>();
		cont.SetCauseOfDeath(bKilled);

		_ContinueScreen = NGUITools.AddChild(RootPanel.gameObject, _ContinuePrefab);
		AnchorScreenToRoot(_ContinueScreen);
		MainController.PauseTime();
		_isPaused = true;
	}

	/// <summary>
	/// Reports a failed level to Umeng as "level" plus scVars.gameLevel (gameLevel 7 gives
	/// "level7"), then destroys the screen and resumes time.
	/// </summary>
	public void UnloadContinue() {
        Debug.Log("--------------------UnloadContinue-----------------------Umeng---------------------over--------------------------");
		Umeng.GA.FailLevel("level" + scVars.gameLevel);
		GameObject.Destroy(_ContinueScreen);
		_ContinuePrefab = null;
		MainController.ResumeTime();
		_isPaused = false;
	}

    /// <summary>
    /// The VIP panel serves two paths. The first time (isFirstVip), closing it shows world select
    /// and clears the flag; afterwards it resumes time and calls MoveForward("level").
    /// </summary>
    public void CloseVipGift()
    {
        vipGift.SetActive(false);
        SoundManager.PlaySfx("UI/SFX/Cancel");
        if(isFirstVip)
        {
            LoadScreen("WorldSelect Screen");
            isFirstVip = false;
        }
        else
        {
            _ContinuePrefab = null;
            MainController.ResumeTime();
            _isPaused = false;
            MoveForward("level");
        }
    }
    /// <summary>
    /// Starts the VIP purchase with request 5; the grant happens in BuyVIPLBSucceeds when Update
    /// sees scVars.isTSVIPBuyOk.
    /// </summary>
    public void VIPGiftProps()
    {
        Debug.Log("----------------------------------------Umeng----------over-------------------------------------");
        AndroidManager.GetInstance().GetJavaFunc(5);
        scVars.buyName = "30yuanVIPLBM";
        PlayerPrefs.SetString("buyName", "30yuanVIPLBM");
        scVars.payNumb = 5;
        SoundManager.PlaySfx("UI/SFX/Select");
    }
    /// <summary>
    /// Stores 123 in 'StaminaMax', the value the world-select and daily-gift code treat as VIP,
    /// then grants the item bundle and saves PlayerPrefs. It then opens world select on the first
    /// VIP offer, or otherwise resumes and calls MoveForward("continue").
    /// </summary>
    public void BuyVIPLBSucceeds()
    {
        Inventory inventory = GameObject.Find("/Inventory").GetComponent<Inventory>();
        Umeng.GA.Pay(30, Umeng.GA.PaySource.YDMG, "vip", 1, 0);
        vipGift.SetActive(false);
        PlayerPrefs.SetInt("StaminaMax", 123);
        inventory.AddItem(TileId.StopTime, 3);
        inventory.AddItem(TileId.Score2x, 3);
        inventory.AddItem(TileId.Dynamite, 5);
        inventory.AddItem(TileId.FreeFloat, 3);
        inventory.AddItem(TileId.Premium,100);
        PlayerPrefs.Save();
        Debug.Log("----------------------------------------Buy-----VIPLB------Succeeds-------------------------------------");
        if (isFirstVip)
        {
            LoadScreen("WorldSelect Screen");
            isFirstVip = false;
        }
        else
        {
            this._ContinuePrefab = null;
            MainController.ResumeTime();
            this._isPaused = false;
            MoveForward("continue");
        }
    }

    /// <summary>
    /// The loader is forced to FINISHED and the state to InGame before anything else, even when no
    /// popup ends up shown. The popup is skipped while the game controller's StopTime is set;
    /// otherwise time pauses and the "Tutorial Move" prefab plays the named tutorial.
    /// </summary>
    public void LoadTutorial(string tutorial, OnDismissTutorial callback) {

		bool showTutorial = true;

		// Now we make sure the game is in a state that allows the tutorial to play, if not, don't show tutorial.
		// This happens in weeeird cases where we expect a tutorial to appear but the freefloat/magnify interupted eveything.
		_assetLoadingStep = AssetLoadingSteps.FINISHED;
		currentState = State.InGame;

		if(showTutorial && !GameController.GetInstance().StopTime) {
			TutorialDismissCallback = callback;
			MainController.PauseTime();
			_PopupPrefab = (GameObject)Resources.Load("UI/Prefabs/Tutorial Move", typeof(GameObject));
			_PopupScreen = NGUITools.AddChild(RootPanel.gameObject, _PopupPrefab);
			AnchorScreenToRoot(_PopupScreen);
			TutorialPopup tp = _PopupScreen.GetComponent<TutorialPopup>();
			tp.StartTutorial(tutorial);
		}

		Debug.Log("LoadTutorial " + showTutorial + " " + GetInstance().GetCurrentScreenState());
	}

	/// <summary>
	/// Destroys the popup and calls DismissTutorial only when _PopupPrefab is set; time is resumed
	/// either way.
	/// </summary>
	public void UnloadTutorial() {
		Debug.Log("UnloadTutorial ");
		if(null != _PopupPrefab) {
			GameObject.Destroy(_PopupScreen);
			_PopupPrefab = null;
			DismissTutorial();
		}
		MainController.ResumeTime();
	}

	/// <summary>
	/// Allows one overlay at a time: a call while _OverlayPrefab is set does nothing. The prefab
	/// name is the tutorial string; if Resources.Load finds nothing, no overlay is shown and the
	/// next call tries again.
	/// </summary>
	public void LoadTutorialOverlay(string tutorial) {

		bool showOverlay = true;

		// Now we make sure the game is in a state that allows the tutorial to play, if not, don't show tutorial.
		// This happens in weeeird cases where we expect a tutorial to appear but the freefloat/magnify interupted eveything.
		_assetLoadingStep = AssetLoadingSteps.FINISHED;
		currentState = State.InGame;

		if(showOverlay && _OverlayPrefab == null) {
			Debug.Log("OVERLAY " + tutorial);
			_OverlayPrefab = (GameObject)Resources.Load("UI/Prefabs/" + tutorial, typeof(GameObject));
			Debug.Log("OVERLAY " + _OverlayPrefab);
			if(_OverlayPrefab != null) {
				_OverlayScreen = NGUITools.AddChild(RootPanel.gameObject, _OverlayPrefab);
				AnchorScreenToRoot(_OverlayScreen);
			}
		}

		Debug.Log("LoadTutorialOverlay " + showOverlay + " " + GetInstance().GetCurrentScreenState());
	}

	/// <summary>
	/// Time is resumed even when no overlay exists.
	/// </summary>
	public void UnloadTutorialOverlay() {
		if(_OverlayPrefab != null) {
			GameObject.Destroy(_OverlayScreen);
			_OverlayPrefab = null;
			_OverlayScreen = null;
		}
		MainController.ResumeTime();
	}

	public void ResetTutorial() {
		if(_OverlayScreen != null) {
			TutorialOverlay to = _OverlayScreen.GetComponent<TutorialOverlay>();
			to.ResetStep();
		}
	}

	public void ShowOverlay() {
		if(_OverlayScreen != null) {
			_OverlayScreen.SetActive(true);
		}
	}

	/// <summary>
	/// Also resumes time, whether or not an overlay exists.
	/// </summary>
	public void HideOverlay() {
		if(_OverlayScreen != null) {
			_OverlayScreen.SetActive(false);
		}
		MainController.ResumeTime();
	}

	/// <summary>
	/// An overlay without a TutorialOverlay component is unloaded instead of triggered.
	/// </summary>
	public void TriggerTutorial() {
		if(_OverlayScreen != null) {
			TutorialOverlay to = _OverlayScreen.GetComponent<TutorialOverlay>();
			if(to != null) {
				ShowOverlay();
				to.Trigger();
			}
			else {
				UnloadTutorialOverlay();
			}
		}
	}

	/// <summary>
	/// Needs the background from _LoadBackgroundForWorld; Start loads one before any state shows
	/// it.
	/// </summary>
	public void ShowBackground() {
		_FrontendBackground.SetActive(true);
		_BackgroundFX.SetActive(true);
	}

	public void HideBackground() {
		_BackgroundFX.SetActive(false);
		_FrontendBackground.SetActive(false);
	}

	/// <summary>
	/// The prefab path is the world name plus "/Background/UI Background"; the instance is created
	/// inactive at the origin until ShowBackground activates it.
	/// </summary>
	private void _LoadBackgroundForWorld(string world) {
		_FrontendBackgroundPrefab = (GameObject)Resources.Load(world + "/Background/UI Background", typeof(GameObject));
		
		_FrontendBackground = (GameObject)Instantiate(_FrontendBackgroundPrefab, Vector3.zero, Quaternion.identity);
		_FrontendBackground.SetActive(false);
	}

	private void _UnloadBackground() {
		_FrontendBackground.SetActive(false);
		GameObject.Destroy(_FrontendBackground);
		_FrontendBackgroundPrefab = null;
	}

	/// <summary>
	/// Destroys the current background before loading the new world's, so only one instance exists.
	/// </summary>
	public void SwitchBackgroundForWorld(string world) {
		if(_FrontendBackground != null) {
			_UnloadBackground();
		}
		_LoadBackgroundForWorld(world);
	}

	public bool InGame() {
		return (currentState == State.InGame);
	}

	/// <summary>
	/// Reports the pause flag rather than the InPause state, so freefloat, hints and the intro
	/// overlay also count as paused.
	/// </summary>
	public bool InPause() {
		return _isPaused;
	}

	/// <summary>
	/// Pausing is refused while already paused, during a fade, or while the intro overlay is up.
	/// </summary>
	public bool CanPause() {
		return (!_isPaused && !Scrim.IsFading() && !bIntroOverlayIsVisible);
	}

	public bool InLevelSelect() {
		return (currentState == State.InLevelSelect);
	}

	public bool InWorldComplete() {
		return (currentState == State.InWorldComplete);
	}

	
	public State GetCurrentScreenState() {
		return currentState;
	}

	public bool InEditor() {
		return (currentState == State.InEditor);
	}

	/// <summary>
	/// Called before entering a side screen; MoveBackward pops the state to return to it.
	/// </summary>
	private void PushBranch() {
		_branchStack.Add(currentState);
	}

	/// <summary>
	/// Returns Invalid when the stack is empty instead of throwing. Example: in world select,
	/// 'options' pushes InWorldSelect, and MoveBackward from InOptions pops it and returns there.
	/// </summary>
	private State PopBranch() {
		State oldState = State.Invalid;
		if(_branchStack.Count != 0) {
			oldState = _branchStack[_branchStack.Count-1];
			_branchStack.RemoveAt(_branchStack.Count-1);
		}
		
		return oldState;
	}

	/// <summary>
	/// Inputs are disabled first, and the entered screen's _Start turns them back on. The result
	/// depends on the current state and whereTo; a whereTo that the current state's case does not
	/// handle leaves currentState as it is. Side screens push the current state for MoveBackward,
	/// and exits to the frontend go through InLoadingFrontend with stateAfterLoading set.
	/// </summary>
	public void MoveForward(string whereTo) {
		InputCtrl.DisableInputs();
		switch(currentState) {
		case State.InBoot:
			currentState = State.InTitle;
			break;
		case State.InTitle:
			currentState = State.InWorldSelect;
			break;
		case State.InWorldUnlocked:
			if(whereTo == "title") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			break;

		// Any unhandled whereTo, including the empty string, goes to level select.
		case State.InWorldSelect:

			if(whereTo == "title") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			else if(whereTo == "options") {
				PushBranch();
				currentState = State.InOptions;
			}
			else if(whereTo == "character") {
				PushBranch();
				currentState = State.InCharacter;
			}
			else if(whereTo == "dailyQuest") {
				PushBranch();
				currentState = State.InDailyQuest;
			}
			else if(whereTo == "gacha") {
				PushBranch();
				currentState = State.InGachaPopup;
			}
			else if(whereTo == "doubleintegral") {
				PushBranch();
				currentState = State.InDoubleintegral;
			}
			else if(whereTo == "store") {
				PushBranch();
				currentState = State.InStore;
			}
			else if(whereTo == "stamina") {
				PushBranch();
				currentState = State.InStamina;
			}
			else if(whereTo == "stats") {
				PushBranch();
				currentState = State.InStats;
			}
			else if(whereTo == "video") {
				PushBranch();
				currentState = State.InVideo;
			}
			else if(whereTo == "spinner") {
				PushBranch();
				currentState = State.InSpinner;
			}
			else if(whereTo == "worldUnlocked") {
				PushBranch();
				currentState = State.InWorldUnlocked;
			}
			else {
				currentState = State.InLevelSelect;
			}
			break;
		case State.InCharacter:
			if (whereTo == "store")
            {
                PushBranch();
                currentState = State.InStore;
            }
            else if (whereTo == "title")
            {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			else if(whereTo == "video") {
				PushBranch();
				currentState = State.InVideo;
			}
			else if(whereTo == "spinner") {
				PushBranch();
				currentState = State.InSpinner;
			}
            else if (whereTo == "store")
            {
                PushBranch();
                currentState = State.InStore;
            }
            else if (whereTo == "stamina")
            {
                PushBranch();
                currentState = State.InStamina;
            }
            else if (whereTo=="gacha") {
				PushBranch();
				currentState = State.InGachaPopup;
			}  else if(whereTo == "stats")
            {
                PushBranch();
                currentState = State.InStats;
            } else if(whereTo == "options")
            {
                PushBranch();
                currentState = State.InOptions;
            }
			break;
		case State.InLevelSelect:
			// The editor gets a new blank level before it opens.
			if(whereTo == "editor") {
				MainController.CreateNewBlankLevel();
				PushBranch();
				currentState = State.InEditor;
			}
			else if(whereTo == "title") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			else if(whereTo == "video") {
				PushBranch();
				currentState = State.InVideo;
			}
			else if(whereTo == "gacha") {
				PushBranch();
				currentState = State.InGachaPopup;
			}
			else if(whereTo == "character") {
				PushBranch();
				currentState = State.InCharacter;
			}
			else if (whereTo == "options")
            {
                PushBranch();
                currentState = State.InOptions;
            }
			else if (whereTo == "character")
            {
                PushBranch();
                currentState = State.InCharacter;
            }
            else if (whereTo == "store")
            {
                PushBranch();
                currentState = State.InStore;
            }
            else if (whereTo == "stamina")
            {
                PushBranch();
                currentState = State.InStamina;
            }
            else if (whereTo == "stats")
            {
                PushBranch();
                currentState = State.InStats;
            }
            else if (whereTo == "spinner")
            {
                PushBranch();
                currentState = State.InSpinner;
            }
            else if (whereTo == "game")
            {
                currentState = State.InLoadingGame;
			}
			break;
		case State.InStats:
			if (whereTo == "store")
            {
                PushBranch();
                currentState = State.InStore;
            }
            else if (whereTo == "title")
            {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			else if (whereTo == "stamina")
			{
				PushBranch();
				currentState = State.InStamina;
			}
			break;

		case State.InStamina:
			if(whereTo == "stamina")
			{
				PushBranch();
				currentState = State.InStamina;
			}
			else if(whereTo == "title")
			{
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			else if (whereTo == "store")
			{
				PushBranch();
				currentState = State.InStore;
			}
			break;

		case State.InPrizes:
			if (whereTo == "store")
            {
                PushBranch();
                currentState = State.InStore;
            }
            else if (whereTo == "title")
            {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			else if (whereTo == "stamina")
			{
				PushBranch();
				currentState = State.InStamina;
			}
			break;
		// InLoadingGame_Update reaches this case with an empty string, which takes the final else
		// into InGame.
		case State.InLoadingGame:
			if(whereTo == "level") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InLevelSelect;
			}
			else if(whereTo == "title") {
				// The title path deinitialises the level and closes a visible intro overlay before
				// the frontend unload.
				MainController.GetGameController().DeinitLevel();
				if(bIntroOverlayIsVisible) {
					UnloadIntroOverlay();
				}
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			else {
				currentState = State.InGame;
			}
			break;
		// Second half of every frontend exit: stateAfterLoading picks the screen.
		case State.InLoadingFrontend:
			currentState = stateAfterLoading;
			break;
		case State.InGame:
			if(whereTo == "editor") {
				// The editor opens only when not paused.
				if(!_isPaused) {
					PushBranch();
					currentState = State.InEditor;
				}
			}
			else if(whereTo == "title") {
				MainController.GetGameController().DeinitLevel();
				if(bIntroOverlayIsVisible) {
					UnloadIntroOverlay();
				}
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			else if(whereTo == "results") {
				currentState = State.InCompletion;
			}
			else if(whereTo == "gacha") {
				currentState = State.InGachaEndLevel;
			}
			else if(whereTo == "pause") {
				currentState = State.InPause;
			}
			else if(whereTo == "magnifyingGlass") {
				currentState = State.MagnifyingGlass;
			}
			else if(whereTo == "freefloat") {
				currentState = State.InFreefloat;
			}
			else if(whereTo == "continue") {
				currentState = State.InContinue;
			}
			break;
		case State.InPause:
			if(whereTo == "title") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			else if(whereTo == "level") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InLevelSelect;
			}
			else if(whereTo == "options") {
				PushBranch();
				currentState = State.InOptions;
			}
			break;
		case State.InStore:
			if(whereTo == "video") {
				PushBranch();
				currentState = State.InVideo;
			}
			else if(whereTo == "title") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			else if (whereTo == "stamina")
            {
				PushBranch();
				currentState = State.InStamina;
				stateAfterLoading = State.InWorldSelect;
			}
			break;

		case State.InGachaEndLevel:
			if(whereTo == "stats") {
				PushBranch();
				currentState = State.InStats;
			}
			else if(whereTo == "title") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			else if(whereTo == "video") {
				PushBranch();
				currentState = State.InVideo;
			}
			else if(whereTo == "prizes") {
				PushBranch();
				currentState = State.InPrizes;
			}
			else if(whereTo == "store") {
				PushBranch();
				currentState = State.InStore;
			}
			else if(whereTo == "stamina") {
				PushBranch();
				currentState = State.InStamina;
			}
			else {
				// Any other whereTo from the end-of-level gacha goes to results.
				currentState = State.InCompletion;
			}
			break;
		case State.InGachaPopup:
			if(whereTo == "stats") {
				PushBranch();
				currentState = State.InStats;
			}
			else if(whereTo == "title") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			else if(whereTo == "prizes") {
				PushBranch();
				currentState = State.InPrizes;
			}
			else if(whereTo == "video") {
				PushBranch();
				currentState = State.InVideo;
			}
			else if(whereTo == "store") {
				PushBranch();
				currentState = State.InStore;
			}
			else if(whereTo == "stamina") {
				PushBranch();
				currentState = State.InStamina;
			}
			else {
				// Any other whereTo closes the gacha branch and returns to the state that opened
				// it.
				currentState = PopBranch();
			}
			break;
		case State.InWorldComplete:
			if(whereTo == "title") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			break;
		case State.InCompletion:
			if(whereTo == "title") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			else if(whereTo == "firstwin") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldComplete;
			}
			else if(whereTo == "level") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InLevelSelect;
			}
			else if (whereTo == "character")
            {
                PushBranch();
                currentState = State.InCharacter;
            }
			else if(whereTo == "options") {
				PushBranch();
				currentState = State.InOptions;
			}
			else if(whereTo == "spinner") {
				PushBranch();
				currentState = State.InSpinner;
			}
			else if(whereTo == "store") {
				PushBranch();
				currentState = State.InStore;
			}
			else if(whereTo == "stamina") {
				PushBranch();
				currentState = State.InStamina;
			}
			else if (whereTo == "stats")
            {
                PushBranch();
                currentState = State.InStats;
            }
			else if(whereTo == "gatcha") {
				PushBranch();
				currentState = State.InGachaEndLevel;
			}
			else if(whereTo == "next") {
				// 'next' skips the loading states and does everything within this call: it
				// deinitialises, increments the level (4 becomes 5), loads and starts it, shows
				// the intro overlay and fades in.
				MainController.GetGameController().DeinitLevel();
				MainController.SetLevel(MainController.GetLevel() + 1);
				SoundManager.PlayMusic(SoundManager.Music.START_GAME);
				MainController.LoadCurrentLevel();
				ShowHUD();
				StartGame();
				LoadIntroOverlay();

				currentState = State.InGame;
				HideBackground();
				BackgroundCamera.StartPan(PanTarget.Player);
				FadeFromBlack();
			}
			else if(whereTo == "replay")
            {
				// 'replay' follows the same direct path, with RestartLevel instead of loading a
				// new level.
				SoundManager.PlayMusic(SoundManager.Music.START_GAME);
				MainController.RestartLevel();
				ShowHUD();
				StartGame();
				LoadIntroOverlay();
				currentState = State.InGame;
				HideBackground();
				BackgroundCamera.StartPan(PanTarget.Player);
				FadeFromBlack();
			}
			break;
		case State.InOptions:
			// Language, controls and credits are entered without a push; MoveBackward sends them
			// back to InOptions, which then pops.
			if(whereTo == "language") {
				currentState = State.InLanguage;
			}
			else if(whereTo == "title") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			else if(whereTo == "controls") {
				currentState = State.InControls;
			}
			else if(whereTo == "credits") {
				currentState = State.InCredits;
			}
			else if(whereTo == "store") {
				PushBranch();
				currentState = State.InStore;
			}
			else if(whereTo == "stamina") {
				PushBranch();
				currentState = State.InStamina;
			}
			break;
		case State.InContinue:
			// 'continue' returns to play with a respawn; 'quit' and 'level' both end at level
			// select.
			if(whereTo == "continue") {
				currentState = State.InGame;
				MainController.RespawnInLevel();
			}
			else if(whereTo == "title") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InWorldSelect;
			}
			else if(whereTo == "restart") {
				currentState = State.InGame;
				MainController.RestartLevel();
			}
			else if(whereTo == "quit") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InLevelSelect;
			}
			else if(whereTo == "level") {
				currentState = State.InLoadingFrontend;
				stateAfterLoading = State.InLevelSelect;
			}
			break;
		}
	}

	/// <summary>
	/// Most side screens return by popping the branch stack. Fixed parents are used for language,
	/// controls and credits (InOptions), pause and freefloat (InGame), level select (world select)
	/// and the end-of-level gacha (InCompletion). Any other state, such as InStore, also pops.
	/// </summary>
	public void MoveBackward() {
		InputCtrl.DisableInputs();
		switch(currentState) {
		case State.InWorldSelect:
			currentState = State.InTitle;
			break;
		case State.InLevelSelect:
			currentState = State.InWorldSelect;
			break;
		case State.InOptions:
			currentState = PopBranch();
			break;

		case State.InCharacter:
			currentState = PopBranch();
			break;

		case State.InLanguage:
			currentState = State.InOptions;
			break;

		case State.InControls:
			currentState = State.InOptions;
			break;

		case State.InCredits:
			currentState = State.InOptions;
			break;

		case State.InStats:
			currentState = PopBranch();
			break;

		case State.InPrizes:
			currentState = PopBranch();
			break;

		case State.InStamina:
			currentState = PopBranch();
			break;

		case State.InSpinner:
			currentState = PopBranch();
			break;

		case State.InEditor:
			currentState = PopBranch();
			break;
		case State.InPause:
			currentState = State.InGame;
			break;
		case State.InFreefloat:
			currentState = State.InGame;
			break;

		case State.InVideo:
			currentState = PopBranch();
			break;

		case State.InGachaPopup:
			currentState = PopBranch();
			break;

		case State.InDoubleintegral:
			currentState = PopBranch();
			break;

		case State.InGachaEndLevel:
			currentState = State.InCompletion;
			break;
		case State.InWorldUnlocked:
			currentState = PopBranch();
			break;
		default:
			currentState = PopBranch();
			break;
		}
	}

	/// <summary>
	/// Resumes time and runs the stored callback once; clearing it afterwards keeps a later
	/// dismissal from repeating it.
	/// </summary>
	public void DismissTutorial() {
		MainController.ResumeTime();
		_isPaused = false;

		if(TutorialDismissCallback != null) {
			TutorialDismissCallback();
			TutorialDismissCallback = null;
		}
	}

	/// <summary>
	/// Screen pixels to the UI camera's world space; the Vector2 is widened with z 0.
	/// </summary>
	public Vector2 TransformScreenPositionToUIScreenPosition(Vector2 screenPos) {
		return _UICamera.GetComponent<Camera>().ScreenToWorldPoint(screenPos);
	}

	public Vector2 TransformUIScreenPositionToScreenPosition(Vector2 UIscreenPos) {
		return _UICamera.GetComponent<Camera>().WorldToScreenPoint(UIscreenPos);
	}

	/// <summary>
	/// Goes through pixels: UI world to screen with the UI camera, then to game world with the game
	/// camera. z is reset to 0 so the UI camera's depth is not reused as the game camera's
	/// distance.
	/// </summary>
	public Vector3 TransformUIScreenPositionToGameWorldPosition(Vector3 UIscreenPos) {
		Vector3 scrPos = _UICamera.GetComponent<Camera>().WorldToScreenPoint(UIscreenPos);
		scrPos.z = 0;
		return _gameCamera.ScreenToWorldPoint(scrPos);
	}

	/// <summary>
	/// The reverse path, game world to pixels to UI world, again with z reset to 0.
	/// </summary>
	public Vector3 TransformGameWorldPositionToUIScreenPosition(Vector3 worldPos) {
		Vector3 gamePos = _gameCamera.WorldToScreenPoint(worldPos);
		gamePos.z = 0;
		return _UICamera.GetComponent<Camera>().ScreenToWorldPoint(gamePos);
	}

	/// <summary>
	/// Applies the controls layout to the tutorial overlay and the HUD when each exists; any
	/// configuration other than VirtualDPad uses the slide setup.
	/// </summary>
	public void ResetControllerConfig(GameController.ControlsConfiguration config, bool dpadOnLeft) {

		TutorialOverlay to = null;
		ScreenHUD hud = null;

		if(_OverlayScreen != null) {
			to = _OverlayScreen.GetComponent<TutorialOverlay>();
		}

		if(_HUDScreen != null) {
			hud = _HUDScreen.GetComponent<ScreenHUD>();
		}

		switch(config) {
		case GameController.ControlsConfiguration.VirtualDPad:
			if(to != null) { to.SetupForVirtualDPadControls(dpadOnLeft); }
			if(hud != null) { hud.SetupForVirtualDPadControls(dpadOnLeft); }
			break;
		default:
			if(to != null) { to.SetupForSlideControls(dpadOnLeft); }
			if(hud != null) { hud.SetupForSlideControls(dpadOnLeft); }
			break;
		}
	}

	/// <summary>
	/// Mirrors a widget between the left and right screen edges, with a and b becoming the smaller
	/// and larger absolute offsets. Example: offsets 20 and 120 give a=20, b=120. Left anchors both
	/// edges at relative 0 with offsets 20 and 120; right anchors them at relative 1 with offsets
	/// -120 and -20, the same width measured in from the right edge.
	/// </summary>
	public static void FlipWidget(UIWidget widget, bool left) {
		int a = Mathf.Abs(widget.leftAnchor.absolute);
		int b = Mathf.Abs(widget.rightAnchor.absolute);
		if(b < a) {
			int t = b;
			b = a;
			a = t;
		}

		if(left) {
			widget.leftAnchor.relative = 0.0f;
			widget.rightAnchor.relative = 0.0f;
			widget.leftAnchor.absolute = a;
			widget.rightAnchor.absolute = b;
		}
		else {
			widget.leftAnchor.relative = 1.0f;
			widget.rightAnchor.relative = 1.0f;
			widget.leftAnchor.absolute = -b;
			widget.rightAnchor.absolute = -a;
		}
	}

	/// <summary>
	/// Shows the fade scrim sprite and the loading object; StopLoadingAnimation hides both.
	/// </summary>
	private void StartLoadingAnimation() {
		goFadeScrim.GetComponent<UISprite>().enabled = true;
		goNewLoading.SetActive(true);
	}

	/// <summary>
	/// Turns the spinner 60 degrees clockwise every third of a second, a full turn every two
	/// seconds, until the coroutine is stopped.
	/// </summary>
	private IEnumerator LoadingAnimation() {
		while(true) {
			trLoadProgressSpinner.Rotate(0, 0, -60);
			yield return new WaitForSeconds(1.0f/3.0f);
		}

	}

	private void StopLoadingAnimation() {
		goFadeScrim.GetComponent<UISprite>().enabled = false;
		goNewLoading.SetActive(false);
	}

	public CameraController GetCameraController() {
		return BackgroundCamera;
	}

	/// <summary>
	/// Null when no game camera was found in Start.
	/// </summary>
	public Fisheye GetFisheye() {
		if(_gameCamera != null)
			return _gameCamera.GetComponent<Fisheye>();

		return null;
	}

		
	#endregion
	
	/// <summary>
	/// Registered as Rest.ErrorCallback in Start. Resetting the loader to NOT_STARTED makes
	/// InLoadingGame_Update run every step again from the start. Only one network popup shows at a
	/// time, guarded by scVars.bNetworkErrorPopupVisible; closing it takes the title path unless
	/// the player is in world select.
	/// </summary>
	public void OnNetworkError(string reason, System.Action callback) {
		_assetLoadingStep = AssetLoadingSteps.NOT_STARTED;
		_tuningLoadInProgress = false;
		Scrim.SetToClear();
		InputCtrl.EnableInputs();

		if(!scVars.bNetworkErrorPopupVisible) {
			scVars.bNetworkErrorPopupVisible = true;
			LoadPopup("STR_NETWORK_ERROR_TITLE", "STR_NETWORK_ERROR_MESSAGE", "STR_OK", null, delegate(bool success) {
				scVars.bNetworkErrorPopupVisible = false;
				if(UIController.GetInstance().currentState != UIController.State.InWorldSelect) {
					MoveForward("title");
				}
			});
		}
	}

	private void ClosePopup(bool bResult) {
		// intentionally left blank
	}
}
