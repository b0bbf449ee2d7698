using System.Reflection;

using UnityEngine;

/// <summary>
/// The game's one scene, built in code: the objects the scripts find by name or are given in their
/// public fields. Every root is built inactive and all are activated at the end, so every Awake of
/// the scene runs before any Start, as in Unity.
/// </summary>
public static class Scene
{
	public static void Build()
	{
		GameObject goInventory = NewRoot("Inventory");
		goInventory.AddComponent<Inventory>();

		// GameController sets its instance in Awake; it ticks only once UIController.StartGame enables it
		GameObject goLevel = NewRoot("Level...");
		GameController gameController = goLevel.AddComponent<GameController>();
		gameController.enabled = false;

		// background camera
		GameObject goCamera = NewRoot("Main Camera");
		goCamera.AddComponent<Camera>();
		CameraController cameraController = goCamera.AddComponent<CameraController>();
		goCamera.AddComponent<Fisheye>();
		NewChild(goCamera, "SpyglassEdge", true);

		GameObject goCorners = NewRoot("DarkenedCorners");
		goCorners.AddComponent<Renderer>();

		GameObject goTitleTarget = NewRoot("CameraPanTarget_Title");
		goTitleTarget.transform.position = new Vector3(0f, 0f, -10f);
		GameObject goWorldTarget = NewRoot("CameraPanTarget_WorldSelect");
		goWorldTarget.transform.position = new Vector3(20f, 0f, -10f);
		GameObject goLevelTarget = NewRoot("CameraPanTarget_LevelSelect");
		goLevelTarget.transform.position = new Vector3(40f, 0f, -10f);

		GameObject goFX = NewRoot("UIFX");

		// UI: UI Root (2D)/Camera (HUD)/Root Panel
		GameObject goUIRoot = NewRoot("UI Root (2D)");
		goUIRoot.AddComponent<UIRoot>();
		GameObject goHUDCamera = NewChild(goUIRoot, "Camera (HUD)", true);
		goHUDCamera.AddComponent<Camera>();
		goHUDCamera.AddComponent<UICamera>();
		GameObject goRootPanel = NewChild(goHUDCamera, "Root Panel", true);
		UIPanel rootPanel = goRootPanel.AddComponent<UIPanel>();

		GameObject goHaptics = NewChild(goRootPanel, "Haptics", true);
		sysHaptic haptic = goHaptics.AddComponent<sysHaptic>();
		GameObject goSimulated = NewChild(goHaptics, "SimulatedEffect", true);
		haptic._SimulatedEffect = goSimulated.AddComponent<TweenScale>();
		haptic._SimulatedEffect.enabled = false;
		haptic._SimulateStart = goSimulated.AddComponent<TweenAlpha>();
		haptic._SimulateStart.enabled = false;

		BuildAdvert(goRootPanel);

		// fade scrim: group 0 fades to black, group 1 from black, both end in ScreenScrim.EndFade
		GameObject goScrim = NewChild(goRootPanel, "Fade Scrim", true);
		goScrim.AddComponent<UISprite>();
		goScrim.AddComponent<ScreenScrim>();
		AddFade(goScrim, 0f, 1f, 0);
		AddFade(goScrim, 1f, 0f, 1);

		// editor camera, removed by UIController.Awake
		GameObject goEditorCamera = NewRoot("Editor Camera");
		goEditorCamera.AddComponent<Camera>();

		// the UI controller and the managers the game finds by GetInstance()
		GameObject goController = NewRoot("UIController");
		UIController ui = goController.AddComponent<UIController>();
		goController.AddComponent<Controller>();
		goController.AddComponent<CharacterManager>();
		goController.AddComponent<GachaManager>();
		goController.AddComponent<AndroidManager>();
		goController.AddComponent<ObjectPool>();
		goController.AddComponent<showTime>();

		ui.goFadeScrim = goScrim;
		ui.BackgroundCamera = cameraController;
		ui.RootPanel = rootPanel;
		ui.goEditorCamera = goEditorCamera;

		GameObject goLoading = NewChild(goRootPanel, "goNewLoading", true);
		ui.goNewLoading = goLoading;
		ui.trLoadProgressSpinner = NewChild(goLoading, "trLoadProgressSpinner", true).transform;

		// the daily gift panel gives the day's reward when its button (UIController.CloseEveryDay) is hit
		GameObject goEveryDay = NewChild(goRootPanel, "everyDayGift", false);
		goEveryDay.AddComponent<ShowEveryDayGift>();
		ui.everyDayGift = goEveryDay;
		ui.getBtn = NewChild(goEveryDay, "getBtn", true).AddComponent<UIButton>();

		// the super gift's tips: a copy shows its background and gift after 1.5 s (TipsControl)
		GameObject goTips = NewChild(goRootPanel, "tips", false);
		TipsControl tipsControl = goTips.AddComponent<TipsControl>();
		tipsControl._bg = NewChild(goTips, "_bg", false);
		tipsControl.gift = NewChild(goTips, "gift", false);
		NewChild(goTips, "tipsLabel", true).AddComponent<UILabel>();
		ui.tips = goTips;

		// the rest (loading progress, gift and tips panels) are blank and hidden until UIController shows them
		FillBlankFields(ui, goRootPanel);

		// activate in order: Inventory and the level first, the camera before the UI, the UI controller last
		goInventory.SetActive(true);
		goLevel.SetActive(true);
		goCamera.SetActive(true);
		goCorners.SetActive(true);
		goTitleTarget.SetActive(true);
		goWorldTarget.SetActive(true);
		goLevelTarget.SetActive(true);
		goFX.SetActive(true);
		goUIRoot.SetActive(true);
		goEditorCamera.SetActive(true);
		goController.SetActive(true);
	}

	private static void BuildAdvert(GameObject goRootPanel)
	{
		GameObject goAdvert = NewChild(goRootPanel, "Advert", true);
		ZalnotiaAds ads = goAdvert.AddComponent<ZalnotiaAds>();

		GameObject goFader = NewChild(goAdvert, "goFaderPanel", true);
		ads.goFaderPanel = goFader;
		ads.spFaderPanel = goFader.AddComponent<UISprite>();

		GameObject goArt = NewChild(goAdvert, "goArtPanel", true);
		ads.goArtPanel = goArt;
		ads.txArtwork = NewChild(goArt, "txArtwork", true).AddComponent<UITexture>();
		ads.goLogo = NewChild(goArt, "goLogo", true);
		ads.txSprite = NewChild(goArt, "txSprite", true).AddComponent<UITexture>();
		ads.lbMessage = NewChild(goArt, "lbMessage", true).AddComponent<UILabel>();
		ads.lbVersion = NewChild(goArt, "lbVersion", true).AddComponent<UILabel>();
		ads.goBanner = new GameObject[0];
	}

	private static void AddFade(GameObject goScrim, float from, float to, int group)
	{
		TweenAlpha fade = goScrim.AddComponent<TweenAlpha>();
		fade.from = from;
		fade.to = to;
		fade.duration = 1f;
		fade.tweenGroup = group;
		fade.eventReceiver = goScrim;
		fade.callWhenFinished = "EndFade";
		fade.enabled = false;
	}

	/// <summary>
	/// Each public object field of the UI controller that is still empty gets a blank, hidden child of
	/// the root panel named after the field (with a component of the field's type).
	/// </summary>
	private static void FillBlankFields(UIController ui, GameObject goParent)
	{
		FieldInfo[] fields = typeof(UIController).GetFields(BindingFlags.Public | BindingFlags.Instance);
		for(int i = 0; i < fields.Length; i++)
		{
			FieldInfo field = fields[i];
			if(!typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType))
				continue;
			if((UnityEngine.Object)field.GetValue(ui) != null)
				continue;

			GameObject go = NewChild(goParent, field.Name, false);
			if(field.FieldType == typeof(GameObject))
				field.SetValue(ui, go);
			else if(field.FieldType == typeof(Transform))
				field.SetValue(ui, go.transform);
			else
				field.SetValue(ui, go.AddComponent(field.FieldType));
		}
	}

	private static GameObject NewRoot(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	private static GameObject NewChild(GameObject parent, string name, bool active)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		go.transform.parent = parent.transform;
		return go;
	}
}
