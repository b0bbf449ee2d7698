/*
 * Tests that drive the game's loaded scene through the Play helper's text commands ("tap object
 * method", "wait seconds", "key", "show"), or call scene objects directly, then check the "show"
 * text dump, PlayerPrefs, inventory counts and static flags. Each test starts with Play.Boot, and
 * most then call Play.ToWorldSelect before opening a screen. The private helpers set up a starting
 * state (ToVipGift, ToLevel), press a store card (Buy), feed a payment result (Pay) and count
 * matches in a dump (Times). Most tests end with Play.NoExceptions so that an error logged during
 * the run also fails the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Preset = sysHaptic.HapticPreset;

/// <summary>
/// Store, payments, gifts, options, video rewards and the small components, through the host's scene.
/// </summary>
public class StoreTests
{
	/// <summary>
	/// Command prefixes for the screens' root objects; the names are quoted because they contain
	/// spaces, and a handler name is appended to make a full tap command.
	/// </summary>
	const string Store = "tap \"Store Screen(Clone)\" ";
	const string Options = "tap \"Options Screen(Clone)\" ";
	const string Video = "tap \"VideoPlayer Screen(Clone)\" ";
	const string World = "tap \"WorldSelect Screen(Clone)\" ";
	/// <summary>
	/// Path to the store's card container; Buy and the sold-out checks index its children, so child
	/// 0 is the first card shown.
	/// </summary>
	const string Cards = "Store Screen(Clone)/ScrollContent";

	// a later day for a player who started on another day: the VIP gift instead of world select
	static void ToVipGift()
	{
		Play.Boot();
		PlayerPrefs.SetInt("flag1", 888);
		PlayerPrefs.SetInt("newPlayer", 1024);
		// Stores a day that can never equal today: day 5 gives 6, day 28 gives 1, day 31 gives 4,
		// so the player counts as having started on another day.
		PlayerPrefs.SetInt("newTime", DateTime.Now.Day % 28 + 1);
		PlayerPrefs.SetInt("DayTime", DateTime.Now.Day);
		// Gets past the Advert object through its OnUserClick handler and waits long enough for
		// the gift panel to come up.
		Play.Run("wait 2", "tap Advert OnUserClick", "wait 2");
	}

	// first run of the day: the daily gift (20 premium), world select, level 1
	static void ToLevel()
	{
		Play.Boot();
		Play.ToWorldSelect();
		Play.Run("tap BoulderMountain ActionSelectWorld", "wait 2");
		Play.StartLevel(1);
	}

	// the store's i-th card; a tap on its buy button
	static void Buy(int i)
	{
		// Calls the card's handler on its own object with SendMessage instead of the tap command,
		// then steps one frame so the handler's effects land before the caller asserts.
		GameObject.Find(Cards).transform.GetChild(i).gameObject.SendMessage("ActionSelectItem");
		Engine.Step(Commands.FrameTime);
	}

	// the payment plugin's answer, as it delivers it to the scene's AndroidManager
	static void Pay(string result)
	{
		// The tap command refuses GetJavaResulte_DX as a non-button (see
		// TapReachesButtonsButNoPaidGrant), so the result is passed by a direct call; the short
		// wait lets follow-up work finish.
		GameObject.Find("UIController").GetComponent<AndroidManager>().GetJavaResulte_DX(result);
		Play.Run("wait 0.2");
	}

	static int Times(string text, string part)
	{
		// Counts non-overlapping matches: splitting "aXbXc" on "X" gives three pieces, so the
		// count is 2.
		return text.Split(new string[] { part }, StringSplitOptions.None).Length - 1;
	}

	[Fact]
	public void CashTabListsOffersBuysUnpaidScrollsAndGoesBack()
	{
		Play.Boot();
		Play.ToWorldSelect();
		// 123 is the StaminaMax value the VIP pack writes (see PaidCashOfferGrantsItsPack); with
		// it set, the VIP card is expected to show as bought.
		PlayerPrefs.SetInt("StaminaMax", 123);
		string shown = Play.Run(World + "ActionStore", "wait 1", "show");
		Assert.Equal(8, Times(shown, "Store Container(Clone)"));
		int at = 0;
		// Each search starts at the previous match, so the eight names must appear in this order
		// in the dump; a result of -1 fails the check.
		foreach (string name in new string[] { "超值礼包", "VIP礼包", "六元礼包", "60晶钻", "1088晶钻", "180晶钻", "1688晶钻", "400晶钻" })
		{
			at = shown.IndexOf("text=\"" + name + "\"", at);
			Assert.True(at > 0, name);
		}
		// Child 1 is the VIP card, whose buy sprite should show the bought label and have its
		// collider disabled.
		Transform vip = GameObject.Find(Cards).transform.GetChild(1).Find("Sprite - Buy");
		Assert.Equal("已购买", vip.Find("Label - Price").GetComponent<UILabel>().text);
		Assert.False(vip.GetComponent<BoxCollider>().enabled);

		// the buy goes to the payment plugin, which is not there: nothing is granted
		Buy(0);
		// The product name is recorded before any payment, but the premium count stays at the
		// daily gift's 20 because no result arrives.
		Assert.Equal("20yuanCJLB", PlayerPrefs.GetString("buyName"));
		Assert.Equal(20, Play.Count(TileId.Premium));

		// Two right scrolls move the scrollbar off 0 and switch on the left arrow.
		Play.Run(Store + "ScrollRight", Store + "ScrollRight", "wait 1");
		Assert.True(GameObject.Find("ScrollCtrl").GetComponent<UIScrollBar>().value > 0f);
		Assert.True(GameObject.Find("LeftArrow").GetComponent<UISprite>().enabled);

		shown = Play.Run(Store + "ActionBack", "wait 1", "show");
		Assert.Contains("WorldSelect Screen(Clone)", shown);
		Assert.DoesNotContain("Store Screen(Clone)", shown);
		Play.NoExceptions();
	}

	[Fact]
	public void StoreBackClosesOverHudAndLeavesContinueForLevelSelect()
	{
		ToLevel();
		// Opening the store from the HUD hides the HUD's goPanel; going back should show it again
		// with the level still running.
		Play.Run("tap \"HUD Screen(Clone)\" ActionShop", "wait 1");
		Assert.False(Play.Active("HUD Screen(Clone)/goPanel"));
		string shown = Play.Run(Store + "ActionBack", "wait 1", "show");
		Assert.DoesNotContain("Store Screen(Clone)", shown);
		Assert.True(Play.Active("HUD Screen(Clone)/goPanel"));
		Assert.True(UIController.GetInstance().InGame());

		// After 121 seconds the Continue screen is up; a store trip from there, then back, should
		// end at level select with Continue and HUD gone.
		shown = Play.Run("wait 121", "tap \"Continue(Clone)\" ActionStore", "wait 1", Store + "ActionBack", "wait 3", "show");
		Assert.Contains("LevelSelect Screen(Clone)", shown);
		Assert.DoesNotContain("Continue(Clone)", shown);
		Assert.DoesNotContain("HUD Screen(Clone)", shown);
		Play.NoExceptions();
	}

	[Fact]
	public void PropsTabSellsTheCaveForPremiumElseGoesToCashTab()
	{
		// The "#8" container and GetChild(7) further down are both treated as the cave row.
		const string Cave = "tap \"Store Container Gold(Clone)#8\" ActionSelectItem";
		Play.Boot();
		Play.ToWorldSelect();
		// Adding 279 to the daily gift's 20 gives 299, one short of the cave's price of 300.
		Play.Give(TileId.Premium, 279);
		string shown = Play.Run(World + "ActionStore", "wait 1", Store + "Prop", "show");
		Assert.Equal(8, Times(shown, "Store Container Gold(Clone)"));

		// one short of the price: the message, then the cash tab
		Assert.Contains("晶钻不足", Play.Run(Cave, "show"));
		Assert.Equal(0, PlayerPrefs.GetInt("OniDemons.unlocked"));
		Assert.Equal(299, Play.Count(TileId.Premium));
		// After 1.2 seconds the message popup is gone and the cash tab's containers have replaced
		// the gold ones.
		shown = Play.Run("wait 1.2", "show");
		Assert.False(Play.Active("GenPopup"));
		Assert.Contains("Store Container(Clone)", shown);
		Assert.DoesNotContain("Store Container Gold(Clone)", shown);

		// the cave row unlocks its cave and is sold out, also when the tab is built again
		Play.Give(TileId.Premium, 1);
		Assert.Contains("text=\"购买成功！\"", Play.Run(Store + "Prop", Cave, "show"));
		Assert.Equal(0, Play.Count(TileId.Premium));
		Assert.Equal(1, PlayerPrefs.GetInt("OniDemons.unlocked"));
		// Closing the popup and rebuilding the prop tab checks that the sold-out state is read
		// back, not just set on the old row.
		Play.Run("tap \"Gen Popup(Clone)\" ActionYes", Store + "Prop");
		Transform cave = GameObject.Find(Cards).transform.GetChild(7);
		Assert.False(cave.Find("goButtonBuy").gameObject.activeSelf);
		Assert.True(cave.Find("goFramePurchased").gameObject.activeSelf);
		Play.NoExceptions();
	}

	[Fact]
	public void TapReachesButtonsButNoPaidGrant()
	{
		Play.Boot();
		Play.ToWorldSelect();
		// Only handlers the tap command accepts as buttons run: ActionSelectItem still records
		// buyName, while BuyVIP, BuyVIPLBSucceeds and GetJavaResulte_DX are rejected with errors,
		// so nothing is granted.
		string said = Play.Run(World + "ActionStore", "wait 1", "tap \"Store Container(Clone)#2\" ActionSelectItem",
			"tap \"Store Container(Clone)#2\" BuyVIP", "tap UIController BuyVIPLBSucceeds",
			"tap UIController GetJavaResulte_DX " + scVars.buyOK, "wait 0.2");
		Assert.Contains("error: BuyVIP is not a button", said);
		Assert.Contains("error: BuyVIPLBSucceeds is not a button", said);
		Assert.Contains("error: GetJavaResulte_DX is not a button", said);
		Assert.Equal("30yuanVIPLB", PlayerPrefs.GetString("buyName"));
		Assert.Equal(20, Play.Count(TileId.Premium));
		Assert.Equal(0, PlayerPrefs.GetInt("StaminaMax"));

		// a private Action... handler is a button
		Play.Run(Store + "ActionBack", "wait 1", "tap OniDemons ActionSelectWorld", "wait 0.5");
		Assert.True(Play.Active("WorldInfo(Clone)"));
		Play.Run("tap \"WorldInfo(Clone)\" ActionCloseWorldInfo", "wait 0.5");
		Assert.False(Play.Active("WorldInfo(Clone)"));
		Play.NoExceptions();
	}

	[Theory]
	[InlineData(0, 160, "StopTime Score2x Dynamite FreeFloat Token_Purchase", 1)]
	[InlineData(1, 50, "Token_Purchase", 1)]
	[InlineData(3, 50, "Dynamite", 3)]
	[InlineData(4, 50, "FreeFloat", 3)]
	[InlineData(5, 50, "StopTime", 3)]
	[InlineData(6, 50, "Score2x", 3)]
	public void EachPropGrantsItsItemsForItsPrice(int card, int price, string items, int amount)
	{
		Play.Boot();
		Play.ToWorldSelect();
		// The daily gift already gives 20, so price - 20 leaves exactly the price in the inventory
		// and 0 after the buy.
		Play.Give(TileId.Premium, price - 20);
		Play.Run(World + "ActionStore", "wait 1", Store + "Prop");
		Buy(card);
		Assert.Equal(0, Play.Count(TileId.Premium));
		foreach (string item in items.Split(' '))
			Assert.Equal(amount, Play.Count((TileId)Enum.Parse(typeof(TileId), item)));
		Play.NoExceptions();
	}

	// each cash offer's pack, when the plugin answers "paid" and again when it answers "bought" (the store's panels grant then)
	[Theory]
	[InlineData(0, 100, 2, 3, 0, false)]
	[InlineData(1, 100, 3, 5, 0, true)]
	[InlineData(2, 0, 1, 2, 30, false)]
	[InlineData(3, 60, 0, 0, 0, false)]
	[InlineData(4, 1088, 0, 0, 0, false)]
	[InlineData(5, 180, 0, 0, 0, false)]
	[InlineData(6, 1688, 0, 0, 0, false)]
	[InlineData(7, 400, 0, 0, 0, false)]
	public void PaidCashOfferGrantsItsPack(int card, int premium, int stopTime, int dynamite, int stamina, bool vip)
	{
		Play.Boot();
		Play.ToWorldSelect();
		Play.Run(World + "ActionStore", "wait 1");
		Buy(card);
		// A pending result grants nothing and leaves ads on.
		Pay("STATE_PENDING");
		Assert.Equal(20, Play.Count(TileId.Premium));
		Assert.False(StoreKitListener.TurnOffAds);

		// The first pass answers "paid" to the first buy, and the second buys again and answers
		// "bought"; grants add up, so for card 1 premium goes 20, 120, 220.
		for (int times = 1; times <= 2; times++)
		{
			if (times == 2)
				Buy(card);
			Pay(times == 1 ? scVars.payOK : scVars.buyOK);
			Assert.Equal(20 + premium * times, Play.Count(TileId.Premium));
			// Only cards 3 and up, the premium-only packs, add to the _Premium pref.
			Assert.Equal(card >= 3 ? premium * times : 0, PlayerPrefs.GetInt("_Premium"));
			Assert.Equal(stopTime * times, Play.Count(TileId.StopTime));
			Assert.Equal(dynamite * times, Play.Count(TileId.Dynamite));
			Assert.Equal(stamina * times, PlayerPrefs.GetInt("_Stamina"));
		}
		// Only the VIP card (card 1) sets StaminaMax to 123 and shows the bought label afterwards.
		Assert.Equal(vip, PlayerPrefs.GetInt("StaminaMax") == 123);
		Assert.Equal(vip, Play.Run("show").Contains("text=\"已购买\""));
		Assert.True(StoreKitListener.TurnOffAds);
		Play.NoExceptions();
	}

	[Fact]
	public void SuperGiftShowsItsTipsThenThePanelWhoseBuyStaysUnpaid()
	{
		// the tips copy (TipsControl) first, then the panel with time stopped
		Play.Boot();
		Play.ToWorldSelect();
		// Setting the static flag is enough to start the sequence: the tips object by 0.5 seconds,
		// then the panel by 1.7 with time stopped at scale 0.
		UIController.isSuperGift = true;
		Play.Run("wait 0.5");
		Assert.True(Play.Active("tips(Clone)"));
		Play.Run("wait 1.2");
		Assert.True(Play.Active("superGift"));
		Assert.Equal(0f, Time.timeScale);
		// Without a payment result the buy leaves the panel open and premium unchanged.
		Play.Run("tap UIController BuySuperGift", "wait 0.5");
		Assert.True(Play.Active("superGift"));
		Play.Run("tap UIController CloseSuperGift");
		Assert.False(Play.Active("superGift"));
		Assert.True(ScreenHUD.isGold);
		Assert.Equal(20, Play.Count(TileId.Premium));
		Play.NoExceptions();
	}

	[Fact]
	public void PaidGiftsAndLevelSelectBuysGrant()
	{
		ToVipGift();
		// The "bought" answer closes the VIP gift, returns to world select and grants StaminaMax
		// 123, 100 premium and 5 dynamite.
		Play.Run("tap UIController VIPGiftProps");
		Pay(scVars.buyOK);
		Assert.False(Play.Active("vipGift"));
		Assert.True(Play.Active("WorldSelect Screen(Clone)"));
		Assert.Equal(123, PlayerPrefs.GetInt("StaminaMax"));
		Assert.Equal(100, Play.Count(TileId.Premium));
		Assert.Equal(5, Play.Count(TileId.Dynamite));

		// infinite stamina and every level of the world
		Play.Run("tap BoulderMountain ActionSelectWorld", "wait 2");
		// Each SendMessage tells level select which purchase the next Pay answers: the first
		// unlocks infinite stamina (the label reads 无限), the second unlocks the world's levels.
		GameObject.Find("LevelSelect Screen(Clone)").SendMessage("PurchaseSucceedsDelegate");
		Pay(scVars.payOK);
		Assert.Equal(1, PlayerPrefs.GetInt("BoulderMountainVit"));
		Assert.Equal("无限", GameObject.Find("intentsText").GetComponent<UILabel>().text);
		GameObject.Find("LevelSelect Screen(Clone)").SendMessage("SucceedsDelegate");
		Pay(scVars.buyOK);
		Assert.Equal(1, PlayerPrefs.GetInt("BoulderMountainUnlockLevel"));

		// the super gift's pack
		UIController.isSuperGift = true;
		// 1.7 seconds covers the tips and the panel's delay; the paid pack takes premium from 100
		// to 200 and dynamite from 5 to 8, and restores time scale 1.
		Play.Run("wait 1.7", "tap UIController BuySuperGift");
		Pay(scVars.payOK);
		Assert.False(Play.Active("superGift"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(200, Play.Count(TileId.Premium));
		Assert.Equal(8, Play.Count(TileId.Dynamite));
		Play.NoExceptions();
	}

	[Fact]
	public void ContinueRebornAndCoinPanel()
	{
		ToLevel();
		// Empties the daily gift's 20 premium so later Continue presses cannot be paid from the
		// inventory.
		GameObject.Find("/Inventory").GetComponent<Inventory>().ConsumeItem(TileId.Premium, 20);
		Play.Run("wait 121");
		// With buyName set to Reborn, a "paid" result closes Continue and resumes the level.
		PlayerPrefs.SetString("buyName", "Reborn");
		Pay(scVars.payOK);
		Assert.False(Play.Active("Continue(Clone)"));
		Assert.True(UIController.GetInstance().InGame());

		// short of premium the coin panel opens; unpaid it stays, paid it gives 400 and the game goes on
		Play.Run("wait 121", "tap \"Continue(Clone)\" ActionContinue", "tap UIController BuyCoin_30y", "wait 0.5");
		Assert.True(Play.Active("goldPanel"));
		Assert.Equal(0, Play.Count(TileId.Premium));
		Pay(scVars.payOK);
		Assert.False(Play.Active("goldPanel"));
		Assert.Equal(400, Play.Count(TileId.Premium));
		Assert.True(UIController.GetInstance().InGame());

		// Spends the 400 so the next Continue opens the coin panel again; closing it ends the run
		// at level select.
		GameObject.Find("/Inventory").GetComponent<Inventory>().ConsumeItem(TileId.Premium, 400);
		string shown = Play.Run("wait 121", "tap \"Continue(Clone)\" ActionContinue", "tap UIController CloseCoinPanel", "wait 3", "show");
		Assert.False(Play.Active("goldPanel"));
		Assert.Contains("LevelSelect Screen(Clone)", shown);
		Play.NoExceptions();
	}

	[Fact]
	public void OptionsToggleSoundOpenSubscreensRestoreAndGoBack()
	{
		Play.Boot();
		Play.ToWorldSelect();
		string shown = Play.Run(World + "ActionOptions", "wait 1", Options + "ActionMusic",
			Options + "ActionSFX", "show");
		Assert.Contains("sprite=icn_music_off", shown);
		Assert.Contains("sprite=icn_sfx_off", shown);

		// Help and privacy links go to OpenURL, which the host writes to the console; output is
		// captured and the console is restored in finally even if a step throws.
		StringWriter console = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(console);
		try
		{
			Play.Run(Options + "ActionHelp", Options + "ActionPrivacy");
		}
		finally
		{
			Console.SetOut(stdout);
		}
		Assert.Contains("OpenURL mailto:", console.ToString());
		Assert.Contains("OpenURL http://somewhere/about/privacy-policy/", console.ToString());

		// Confirming restore calls StoreKitListener.RestorePurchases but marks no world as
		// purchased.
		Assert.Contains("确定要恢复以前的购买吗？", Play.Run(Options + "ActionRestoreMTX", "show"));
		Play.Run("tap \"Gen Popup(Clone)\" ActionYes");
		Assert.Contains("StoreKitListener.RestorePurchases (player)", Engine.log);
		Assert.False(WorldsInfo.IsPurchased("MineAllMine"));

		Assert.Contains("WorldSelect Screen(Clone)", Play.Run("key escape", "wait 1", "show"));
		// Reopening options shows music still off, so the toggle outlasts the screen.
		Assert.Contains("sprite=icn_music_off", Play.Run(World + "ActionOptions", "wait 1", "show"));
		Play.NoExceptions();
	}

	[Fact]
	public void ResetAsksThenWipesProgressButKeepsSettings()
	{
		Play.Boot();
		Play.ToWorldSelect();
		// Settings keys and one progress key are set first so the reset can be checked against
		// both kinds.
		PlayerPrefs.SetFloat("MusicVolume", 0f);
		PlayerPrefs.SetInt("Controls", (int)GameController.ControlsConfiguration.Slide);
		PlayerPrefs.SetString("PsAB", "ab");
		PlayerPrefs.SetInt("ISPD", 1);
		PlayerPrefs.SetInt("BoulderMountainUnlockLevel", 1);
		Play.Run(World + "ActionOptions", "wait 1", Options + "ActionResetGame",
			"tap \"Gen Popup(Clone)\" ActionNo");
		Assert.Equal(1, PlayerPrefs.GetInt("BoulderMountainUnlockLevel"));

		// Yes wipes progress and premium but keeps the listed settings; SfxVolume and TELM are
		// read back as 1, and restore is called again.
		Play.Run(Options + "ActionResetGame", "tap \"Gen Popup(Clone)\" ActionYes");
		Assert.False(PlayerPrefs.HasKey("BoulderMountainUnlockLevel"));
		Assert.Equal(0, Play.Count(TileId.Premium));
		Assert.Equal(0f, PlayerPrefs.GetFloat("MusicVolume", 1f));
		Assert.Equal(1f, PlayerPrefs.GetFloat("SfxVolume", 0f));
		Assert.Equal((int)GameController.ControlsConfiguration.Slide, PlayerPrefs.GetInt("Controls"));
		Assert.Equal("ab", PlayerPrefs.GetString("PsAB"));
		Assert.Equal(1, PlayerPrefs.GetInt("ISPD"));
		Assert.Equal(1, PlayerPrefs.GetInt("TELM"));
		Assert.Contains("StoreKitListener.RestorePurchases", Engine.log);

		// a new player again: back goes to world select, where the daily gift waits
		Play.Run("key escape", "wait 1");
		Assert.True(Play.Active("everyDayGift"));
		Play.NoExceptions();
	}

	[Fact]
	public void HapticsTurnOnFromOptionsAndPlayTheMostImportantFirst()
	{
		Play.Boot();
		Play.ToWorldSelect();
		Play.Run(World + "ActionOptions", "wait 1", Options + "ActionHaptics", "wait 0.1");
		// The static HapticsEnabled is reset in finally so later tests do not start with haptics
		// on.
		try
		{
			Assert.True(sysHaptic.HapticsEnabled);
			Assert.True(GameObject.Find("Haptics").GetComponent<sysHaptic>().enabled);
			Assert.Equal(1, PlayerPrefs.GetInt("Haptic"));
			sysHaptic.StopHapticPlayback();
			BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
			// The private static device and bundle fields are read by reflection; their
			// playedEffects lists record each played effect and are cleared to count from zero.
			TouchSense device = (TouchSense)typeof(sysHaptic).GetField("_TouchSense", statics).GetValue(null);
			TouchSenseEffectBundle bundle = (TouchSenseEffectBundle)typeof(sysHaptic).GetField("_TouchBundle", statics).GetValue(null);
			device.playedEffects.Clear();
			bundle.playedEffects.Clear();

			// queued together: the higher priority plays first, the other when it ends
			sysHaptic.CueHapticPreset(Preset.Tick_LowPower, 1, 5f, true);
			sysHaptic.CueHapticPreset(Preset.BumpClick_HighPower, 3, 5f, true);
			Play.Run("wait 0.1");
			Assert.Equal(new List<int> { (int)Preset.BumpClick_HighPower }, device.playedEffects);
			Play.Run("wait 0.3");
			Assert.Equal(new List<int> { (int)Preset.BumpClick_HighPower, (int)Preset.Tick_LowPower }, device.playedEffects);

			// a custom effect plays from the bundle; a lower one queued behind it times out
			sysHaptic.CueHapticPreset(Preset.BD_EXIT_ZOOMIN, 2, 5f, true);
			Play.Run("wait 0.1");
			sysHaptic.CueHapticPreset(Preset.SharpSingleClick_LowPower, 1, 0.2f, true);
			Play.Run("wait 1.3");
			Assert.Equal(new List<string> { "BD_EXIT_ZOOMIN" }, bundle.playedEffects);
			Assert.Equal(2, device.playedEffects.Count);

			// a loop gives way to any cue and starts again once the queue is empty
			sysHaptic.CueHapticPreset(Preset.Alert1_HighPower, 1, 5f, true);
			Play.Run("wait 0.2");
			sysHaptic.CueHapticPreset(Preset.Tick_HighPower, 1, 5f, true);
			Play.Run("wait 0.4");
			// GetRange skips the first two device entries: the loop, the tick that interrupts it,
			// then the loop again.
			Assert.Equal(new List<int> { (int)Preset.Alert1_HighPower, (int)Preset.Tick_HighPower, (int)Preset.Alert1_HighPower },
				device.playedEffects.GetRange(2, device.playedEffects.Count - 2));
		}
		finally
		{
			sysHaptic.StopHapticPlayback();
			sysHaptic.HapticsEnabled = false;
		}
		Play.NoExceptions();
	}

	[Fact]
	public void VideoRewardsGrantAndUseViews()
	{
		Play.Boot();
		Play.ToWorldSelect();
		string shown = Play.Run(World + "ActionVideo", "wait 1", "show");
		// The video screen starts with five views.
		Assert.Contains("还可以看5次", shown);

		// A finished gold video adds 2 premium (20 to 22) and uses a view; the chest adds one
		// chest and uses another; an aborted video uses none.
		shown = Play.Run(Video + "ActionVideoGold", Video + "VideoEventComplete CLOSE_FINISHED", "wait 0.1", "show");
		Assert.Contains("goMsgGotGold", shown);
		Assert.Contains("scInvGold [UILabel, GetInventory] text=\"22\"", shown);
		Assert.Equal(4, PlayerPrefs.GetInt("vCur"));

		shown = Play.Run(Video + "ActionVideoChest", Video + "VideoEventComplete CLOSE_FINISHED", "wait 0.1", "show");
		Assert.Contains("goMsgGotChest", shown);
		Assert.Contains("scInvChests [UILabel, GetInventory] text=\"1\"", shown);
		Assert.Equal(3, PlayerPrefs.GetInt("vCur"));

		shown = Play.Run(Video + "ActionVideoGold", Video + "VideoEventComplete CLOSE_ABORTED", "wait 0.1", "show");
		Assert.Contains("goMsgVideoAbort", shown);
		Assert.Equal(3, PlayerPrefs.GetInt("vCur"));
		Assert.Equal(22, Play.Count(TileId.Premium));

		// the offer button's check, four seconds on, credits an offer completed meanwhile
		Play.Run(Video + "ActionOffer", "wait 1");
		// An offer worth 10 is added during the four-second check, so premium goes from 22 to 32.
		OfferWall.Offers.completed.Add(10);
		Play.Run("wait 4");
		Assert.Equal(32, Play.Count(TileId.Premium));

		Assert.Contains("goMsgNoVideo", Play.Run(Video + "VideoEventIsAvailable false", "wait 0.1", "show"));
		Assert.Contains("WorldSelect Screen(Clone)", Play.Run("key escape", "wait 1", "show"));
		Play.NoExceptions();
	}

	[Theory]
	[InlineData(2, 720, 4, false)]
	[InlineData(4, 3600, 5, false)]
	[InlineData(0, 10, 0, true)]
	[InlineData(0, 299.0, 1, false)]
	public void ViewsRefillOneAnIntervalUpToTheLimit(int left, double secondsAgo, int views, bool timer)
	{
		Play.Boot();
		Play.ToWorldSelect();
		PlayerPrefs.SetInt("vCur", left);
		// vTim holds DateTime.ToBinary text, so a past time is a refill start that many seconds
		// ago.
		PlayerPrefs.SetString("vTim", DateTime.Now.AddSeconds(-secondsAgo).ToBinary().ToString());
		Play.Run(World + "ActionVideo", "wait 1");
		// the refill counts on the clock of the day: in the last row the interval ends while the screen is open
		if (secondsAgo > 290)
			System.Threading.Thread.Sleep(1000);
		string shown = Play.Run("wait 1", "show");
		Assert.Equal(views, PlayerPrefs.GetInt("vCur"));
		Assert.Equal(timer, shown.Contains("goMsgTimer"));
		Assert.Equal(!timer, shown.Contains("goBtnGold"));
		// Ten seconds into an interval with no views left, the timer shows over four minutes still
		// to wait.
		if (timer)
			Assert.Contains("下次视频还要等4分4", shown);
	}

	[Fact]
	public void SmallComponentsOnScreensDoTheirPart()
	{
		Play.Boot();
		// Two logged messages show up joined by a newline in the DebugInfo label.
		Assert.Contains("first\nsecond\"", Play.Run("tap DebugInfo LogMessage first", "tap DebugInfo LogMessage second", "show"));

		Play.ToWorldSelect();
		Assert.DoesNotContain("RateThis", Play.Run(World + "ActionOptions", "wait 1", "show"));

		// A loaded effect instance is still active at 0.5 seconds and deactivated itself by 1.2.
		GameObject vfx = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("DE_Default/VFX/ExplodeRed"));
		Play.Run("wait 0.5");
		Assert.True(vfx.activeSelf);
		Play.Run("wait 0.7");
		Assert.False(vfx.activeSelf);
		Play.NoExceptions();
	}

	[Fact]
	public void TokenBubbleShowsTheChestAndHidesItWhenItsTweenEnds()
	{
		ToLevel();
		// This input path in level 1 reaches the token bubble, whose chest shows and then hides
		// once its tween ends.
		Play.Run("key up 0.2", "key right 1.6");
		Assert.True(Play.Active("tokenBubble/goChestGeo"));
		Play.Run("wait 1.2");
		Assert.False(Play.Active("tokenBubble/goChestGeo"));
		Play.NoExceptions();
	}
}
