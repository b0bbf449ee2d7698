/*
 * Plays the menus end to end through the host's commands: each test boots the scene, sets
 * PlayerPrefs to the state it needs, then types taps, keys and waits. Results are read from the
 * printed scene, active objects, labels, the UIController state and the prefs. Screens take game
 * time to fade and move, so taps are followed by a wait before anything is checked, and the tests
 * end by requiring an engine log free of exceptions.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using State = UIController.State;

// The start and the menus, driven through the host's scene and commands.
public class MenuTests
{
	/// <summary>
	/// Day of the month, 1 to 31.
	/// </summary>
	static int Today { get { return DateTime.Now.Day; } }
	/// <summary>
	/// Never equal to Today: 5 gives 6, 28 gives 1, 31 gives 4.
	/// </summary>
	static int OtherDay { get { return Today % 28 + 1; } }

	// a player who last played on the given day
	static void PlayedOn(int day)
	{
		// With Today the splash leads straight to world select; with OtherDay the later-day gift
		// offers follow.
		PlayerPrefs.SetInt("flag1", 888);
		PlayerPrefs.SetInt("newPlayer", 1024);
		PlayerPrefs.SetInt("newTime", day);
		PlayerPrefs.SetInt("DayTime", day);
	}

	// played today already: the splash, then straight to world select
	static void ToWorldSelect()
	{
		// Unlike Play.ToWorldSelect, no daily gift appears here, so nothing needs closing.
		PlayedOn(Today);
		Run("wait 2", "tap Advert OnUserClick", "wait 2");
		Assert.True(Play.Active("WorldSelect Screen(Clone)"));
	}

	// host commands that must all find their object
	static string Run(params string[] lines)
	{
		string output = Play.Run(lines);
		// An error: line in the output means a command missed its object, and the test fails
		// there.
		Assert.DoesNotContain("error:", output);
		return output;
	}

	static State Now()
	{
		return UIController.GetInstance().GetCurrentScreenState();
	}

	static int Occurrences(string text, string part)
	{
		// Escaped so the parentheses in names such as Gen Popup(Clone) match literally.
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	// what the level tiles show: number and stars, "lock" or "stop"
	static string Tiles()
	{
		// Level 1 to Level 5 in order; a stop sign wins over a lock, and only the highest active
		// star sprite counts, so a three-star tile reads 1***.
		string[] tiles = new string[5];
		for (int i = 0; i < tiles.Length; i++)
		{
			LevelPanel p = GameObject.Find("Level " + (i + 1)).GetComponent<LevelPanel>();
			if (p.goStopSign.activeSelf)
				tiles[i] = "stop";
			else if (p.goLock.activeSelf)
				tiles[i] = "lock";
			else
				tiles[i] = p.lbLevel.text + (p.spStar3.gameObject.activeSelf ? "***" : p.spStar2.gameObject.activeSelf ? "**" : p.spStar1.gameObject.activeSelf ? "*" : "");
		}
		// Five entries joined by spaces, such as 1 lock lock lock lock.
		return string.Join(" ", tiles);
	}

	static WorldPanel World(string cave)
	{
		return GameObject.Find(cave).GetComponent<WorldPanel>();
	}

	[Fact]
	public void SplashTapsThroughToWorldSelectAndCameraPans()
	{
		Play.Boot();
		string title = Run("show");
		Assert.Contains("Title Screen(Clone)", title);
		Assert.Contains("goArtPanel", title);
		Assert.Contains("Main Camera: TitleScreen (0.0, 0.0, -10.0)", title);

		// a tap while the splash fades in is ignored; one after it fades it out
		Run("tap Advert OnUserClick", "wait 2");
		// The first tap came during the fade-in, so the state is still InTitle.
		Assert.Equal(State.InTitle, Now());
		Run("tap Advert OnUserClick", "wait 0.5");
		// Half a second into the fade-out the title is still up.
		Assert.True(Play.Active("Title Screen(Clone)"));
		Run("wait 1");
		Assert.False(Play.Active("Advert"));
		// A fresh boot is a first run, yet the state is already InWorldSelect beneath the daily
		// gift.
		Assert.Equal(State.InWorldSelect, Now());

		// Each screen move pans the camera along x: 20 for world select, 40 for level select, back
		// to 20 on escape.
		Assert.Contains("Main Camera: WorldSelect (20.0, 0.0, -10.0)", Run("tap UIController CloseEveryDay", "wait 3", "show"));
		Assert.Contains("Main Camera: LevelSelect (40.0, 0.0, -10.0)", Run("tap BoulderMountain ActionSelectWorld", "wait 3", "show"));
		Assert.Contains("Main Camera: WorldSelect (20.0, 0.0, -10.0)", Run("key escape", "wait 3", "show"));
		Play.NoExceptions();
	}

	[Fact]
	public void FirstRunResetsInventoryAndGivesDailyGift()
	{
		Play.Boot();
		// The first run resets the inventory, so these 500 are gone by the time the daily gift
		// shows.
		Play.Give(TileId.Premium, 500);
		string gift = Run("wait 2", "tap Advert OnUserClick", "wait 2", "show");
		Assert.Contains("everyDayGift", gift);
		Assert.DoesNotContain("WorldSelect Screen(Clone)", gift);
		Assert.Equal(0, Play.Count(TileId.Premium));

		// Closing the gift leaves the 20 premium it gave and stores today in DayTime.
		string world = Run("tap UIController CloseEveryDay", "wait 1", "show");
		Assert.DoesNotContain("everyDayGift", world);
		Assert.Contains("scInvGold [UILabel, GetInventory] text=\"20\"", world);
		Assert.Equal(20, Play.Count(TileId.Premium));
		Assert.Equal(Today, PlayerPrefs.GetInt("DayTime"));
		Play.NoExceptions();
	}

	[Fact]
	public void LaterDayOffersVipGiftOrGiftPromptAndBuyButtonsStayUnpaid()
	{
		Play.Boot();
		PlayedOn(OtherDay);
		// On a later day the VIP offer covers world select once Play.ToWorldSelect has closed the
		// daily gift.
		Play.ToWorldSelect();
		Assert.True(Play.Active("vipGift"));
		Assert.False(Play.Active("WorldSelect Screen(Clone)"));

		// None of these buttons pays: StaminaMax stays 0, premium stays at the 20 from the gift
		// and the _Premium pref is untouched.
		Run("tap UIController VIPGiftProps", "tap UIController BuySuperGift", "tap UIController BuyCoin_30y", "wait 1");
		Assert.True(Play.Active("vipGift"));
		Assert.Equal(0, PlayerPrefs.GetInt("StaminaMax"));
		Assert.Equal(20, Play.Count(TileId.Premium));
		Assert.Equal(0, PlayerPrefs.GetInt("_Premium"));

		Run("tap UIController CloseVipGift", "wait 1");
		Assert.False(Play.Active("vipGift"));
		Assert.True(Play.Active("WorldSelect Screen(Clone)"));
		Play.NoExceptions();

		// with the VIP pack the daily gift leads to the gift prompt, worth 80 premium
		Play.Boot();
		PlayedOn(OtherDay);
		// With StaminaMax set, the daily gift leads to the gift prompt instead of the VIP offer.
		PlayerPrefs.SetInt("StaminaMax", 123);
		Play.ToWorldSelect();
		Assert.True(Play.Active("promptBox"));
		// 20 from the daily gift plus 80 from the prompt makes 100.
		Assert.Contains("scInvGold [UILabel, GetInventory] text=\"100\"", Run("tap UIController CloseGiftSreen", "wait 1", "show"));
		Assert.False(Play.Active("promptBox"));
		Play.NoExceptions();
	}

	[Fact]
	public void LockedWorldBoughtWithGoldShowsSplashThenOpens()
	{
		Play.Boot();
		ToWorldSelect();
		// 250 covers the early-unlock price of 200 shown on the info panel.
		Play.Give(TileId.Premium, 250);
		string info = Run("tap JapaneseGarden ActionSelectWorld", "wait 0.5", "show");
		Assert.Contains("WorldInfo(Clone) [WorldInfo]", info);
		Assert.Contains("UnlockNowText [UILabel] text=\"提前解锁 200\"", info);

		string splash = Run("tap \"WorldInfo(Clone)\" ActionBuyWorld", "wait 1", "show");
		Assert.Contains("_lbNewWorldUnlockInfo [UILabel, TweenScale] text=\"日式庭院\n新关卡已开启！\"", splash);
		// 250 less 200 leaves 50, and the unlock is stored under the cave's name.
		Assert.Equal(50, Play.Count(TileId.Premium));
		Assert.Equal(1, PlayerPrefs.GetInt("JapaneseGarden.unlocked"));

		Assert.Equal("JapaneseGarden", GameObject.Find("WorldUnlocked(Clone)").GetComponent<WorldUnlocked>()._txNewWorldUnlockImage.mainTexture.name);

		Run("tap \"WorldUnlocked(Clone)\" ActionHideNewWorld", "wait 2");
		Assert.False(Play.Active("WorldUnlocked(Clone)"));
		// Once the splash hides, the panel shows the unlocked frame and no stars out of 15.
		Assert.Equal("btn_level", World("JapaneseGarden").Frame.spriteName);
		Assert.Equal("0/15", World("JapaneseGarden").Stars.text);
		Assert.Equal("50", Play.Label("scInvGold"));

		Run("tap JapaneseGarden ActionSelectWorld", "wait 2");
		Assert.Equal(State.InLevelSelect, Now());
		Assert.Equal("日式庭院", Play.Label("WorldLabel"));
		Assert.Equal("JG_JapaneseGarden", Controller.GetInstance().GetWorld());
		Play.NoExceptions();
	}

	[Fact]
	public void WorldWithoutGoldShowsMessageThenStoreAndBackLeadsToTitle()
	{
		Play.Boot();
		ToWorldSelect();
		// a locked cave after a locked one offers no early unlock
		string info = Run("tap OniDemons ActionSelectWorld", "wait 0.5", "show");
		Assert.Contains("goLastButton", info);
		// The search starts at the info panel's entry in the printed scene.
		Assert.DoesNotContain("UnlockNow", info.Substring(info.IndexOf("WorldInfo(Clone)")));
		// Escape closes the info panel; buying the next cave with no premium shows the shortage
		// message.
		info = Run("key escape", "wait 0.5", "tap JapaneseGarden ActionSelectWorld", "wait 0.5", "tap \"WorldInfo(Clone)\" ActionBuyWorld", "show");
		Assert.Contains("lbMessage [UILabel] text=\"晶钻不足，先去购买晶钻吧\"", info);
		// The message gives way to the store after a second, and the cave stays locked.
		Run("wait 1");
		Assert.True(Play.Active("Store Screen(Clone)"));
		Assert.Equal(0, PlayerPrefs.GetInt("JapaneseGarden.unlocked"));

		// Back from the store returns to world select with the cave still locked; back again
		// reaches the title.
		Run("key escape", "wait 1");
		Assert.True(Play.Active("WorldSelect Screen(Clone)"));
		Assert.Equal("btn_level_locked", World("JapaneseGarden").Frame.spriteName);
		Run("key escape", "wait 1");
		Assert.Equal(State.InTitle, Now());
		Assert.True(Play.Active("Title Screen(Clone)"));
		Play.NoExceptions();
	}

	[Fact]
	public void LevelWithStaminaFadesToBlackAndStartsLoading()
	{
		Play.Boot();
		ToWorldSelect();
		Run("tap BoulderMountain ActionSelectWorld", "wait 2");
		// On a fresh save only level 1 is open, with 30 of 60 stamina.
		Assert.Equal("1 lock lock lock lock", Tiles());
		Assert.Equal("30/60", Play.Label("intentsText"));

		// Starting a level costs 5 stamina: 30 becomes 25 at once, while the scrim is mid-fade and
		// the state is still InLevelSelect.
		Run("tap \"Level 1\" OnClick", "wait 0.5");
		Assert.True(Play.Active("BloodLose"));
		Assert.Equal("25/60", Play.Label("intentsText"));
		Assert.InRange(UIController.GetInstance().goFadeScrim.GetComponent<UISprite>().alpha, 0.3f, 0.7f);
		Assert.Equal(State.InLevelSelect, Now());

		// Once the fade ends level select is gone, the stamina is saved, and WorldLevel is 1 while
		// the controller's level is 0.
		Run("wait 1");
		Assert.False(Play.Active("LevelSelect Screen(Clone)"));
		Assert.Equal(25, PlayerPrefs.GetInt("_Stamina"));
		Assert.Equal(1, PlayerPrefs.GetInt("WorldLevel"));
		Assert.Equal(0, Controller.GetInstance().GetLevel());
		Play.NoExceptions();
	}

	[Fact]
	public void TrialCaveBuyWithoutPremiumOpensTipsWithPremiumStaysUnpaid()
	{
		Play.Boot();
		ToWorldSelect();
		PlayerPrefs.SetInt("_Premium", 50);
		Run("tap MineAllMine ActionSelectWorld", "wait 2");
		// Levels 4 and 5 of the trial cave show stop signs and the buy panel is up.
		Assert.Equal("1 lock lock stop stop", Tiles());
		Assert.True(Play.Active("BuyPanel"));
		Assert.Equal("试玩结束！解锁黄金矿洞，继续挖掘后面的关卡。", Play.Label("BuyLabel"));

		// under 80: the tips panel, whose close opens the store; back comes back here
		Run("tap \"LevelSelect Screen(Clone)\" ActionBuyWorld", "wait 0.2");
		Assert.True(Play.Active("tipsPanel"));
		Run("tap UIController CloseTipsPanel", "wait 1");
		Assert.True(Play.Active("Store Screen(Clone)"));
		Run("key escape", "wait 1");
		Assert.Equal(State.InLevelSelect, Now());

		// 80 or more: 80 taken, the billing stand-in answers unpaid, the purchase error shows
		PlayerPrefs.SetInt("_Premium", 100);
		// The 80 is taken before the purchase answers, leaving 20 in the pref and the label, and
		// the cave stays unbought.
		string popup = Run("tap \"LevelSelect Screen(Clone)\" ActionBuyWorld", "wait 0.2", "show");
		Assert.Contains("lbMessage [UILabel] text=\"购买失败\nnot paid\"", popup);
		Assert.Equal(20, PlayerPrefs.GetInt("_Premium"));
		Assert.Equal("20", Play.Label("premiumText"));
		Assert.False(WorldsInfo.IsPurchased("MineAllMine"));
		Run("tap \"Gen Popup(Clone)\" ActionYes", "wait 0.2");
		Assert.False(Play.Active("Gen Popup(Clone)"));
		Assert.Equal("1 lock lock stop stop", Tiles());
		Play.NoExceptions();
	}

	[Fact]
	public void LevelSelectOffersAndScreensOpenAndComeBack()
	{
		Play.Boot();
		ToWorldSelect();
		Run("tap BoulderMountain ActionSelectWorld", "wait 2");
		// ActionX closes the infinite-stamina offer; the unlock-levels offer closes through its
		// own button.
		Run("tap \"LevelSelect Screen(Clone)\" ActionInfiniteStrength");
		Assert.True(Play.Active("InfiniteStrength"));
		Run("tap \"LevelSelect Screen(Clone)\" ActionX");
		Assert.False(Play.Active("InfiniteStrength"));
		Run("tap \"LevelSelect Screen(Clone)\" ActionUnlockLevels");
		Assert.True(Play.Active("UnlockLevels"));
		Run("tap btnClose OnClick");
		Assert.False(Play.Active("UnlockLevels"));

		// screens with a script go back with the back key
		string[,] screens = {
			{ "ActionOptions", "Options Screen(Clone)" },
			{ "ActionStore", "Store Screen(Clone)" },
			{ "ActionStats", "Stats Screen(Clone)" },
			{ "ActionVideo", "VideoPlayer Screen(Clone)" } };
		// Each screen opens with level select hidden, and escape brings level select back; the
		// assertion message names the screen that failed.
		for (int i = 0; i < screens.GetLength(0); i++)
		{
			Run("tap \"LevelSelect Screen(Clone)\" " + screens[i, 0], "wait 1");
			Assert.True(Play.Active(screens[i, 1]), screens[i, 1]);
			Assert.False(Play.Active("LevelSelect Screen(Clone)"));
			Run("key escape", "wait 1");
			Assert.False(Play.Active(screens[i, 1]), screens[i, 1]);
			Assert.Equal(State.InLevelSelect, Now());
		}
		Play.NoExceptions();
	}

	[Fact]
	public void BlankScreensOpenAndMoveBackwardReturns()
	{
		Play.Boot();
		ToWorldSelect();
		string[,] fromWorld = {
			{ "ActionCharacter", "Character Screen(Clone)" },
			{ "ActionDailyQuest", "TheDailyTask(Clone)" },
			{ "ActionGacha", "Gacha Screen(Clone)" },
			{ "ActionStaminaStore", "StaminaStore(Clone)" },
			{ "ActionSpinner", "Spinner Overlay(Clone)" } };
		// MoveBackward, not escape, returns from these screens to world select.
		for (int i = 0; i < fromWorld.GetLength(0); i++)
		{
			Run("tap \"WorldSelect Screen(Clone)\" " + fromWorld[i, 0], "wait 1");
			Assert.True(Play.Active(fromWorld[i, 1]), fromWorld[i, 1]);
			Run("tap UIController MoveBackward", "wait 1");
			Assert.False(Play.Active(fromWorld[i, 1]), fromWorld[i, 1]);
			Assert.True(Play.Active("WorldSelect Screen(Clone)"));
		}

		// Options is reached from level select, so its sub-screens return to InOptions and a final
		// escape to InLevelSelect.
		Run("tap BoulderMountain ActionSelectWorld", "wait 2", "tap \"LevelSelect Screen(Clone)\" ActionOptions", "wait 1");
		string[,] fromOptions = {
			{ "ActionLanguageSelect", "Language Screen(Clone)" },
			{ "ActionControlsSelect", "Control Screen(Clone)" },
			{ "ActionCredits", "Credits Screen(Clone)" } };
		for (int i = 0; i < fromOptions.GetLength(0); i++)
		{
			Run("tap \"Options Screen(Clone)\" " + fromOptions[i, 0], "wait 1");
			Assert.True(Play.Active(fromOptions[i, 1]), fromOptions[i, 1]);
			Run("tap UIController MoveBackward", "wait 1");
			Assert.False(Play.Active(fromOptions[i, 1]), fromOptions[i, 1]);
			Assert.Equal(State.InOptions, Now());
		}
		Run("key escape", "wait 1");
		Assert.Equal(State.InLevelSelect, Now());
		Play.NoExceptions();
	}

	[Fact]
	public void NetworkErrorPopupOkGoesBackToWorldSelect()
	{
		// no typed command makes a web request, so the test reports the error as Rest would
		Play.Boot();
		ToWorldSelect();
		Run("tap BoulderMountain ActionSelectWorld", "wait 2");
		// Two errors in a row still give a single popup.
		Rest.ErrorCallback("timeout", null);
		Rest.ErrorCallback("timeout", null);
		string popup = Run("show");
		Assert.Equal(1, Occurrences(popup, "Gen Popup(Clone)"));
		Assert.Contains("lbTitle [UILabel] text=\"网络错误\"", popup);
		// The popup has only an OK button.
		Assert.DoesNotContain("goNo", popup);

		// Raised in level select, its OK returns to world select.
		Run("tap \"Gen Popup(Clone)\" ActionYes", "wait 2");
		Assert.False(Play.Active("Gen Popup(Clone)"));
		Assert.Equal(State.InWorldSelect, Now());
		Assert.True(Play.Active("WorldSelect Screen(Clone)"));

		// in world select OK only closes it
		Rest.ErrorCallback("timeout", null);
		Run("key escape", "wait 1");
		Assert.False(Play.Active("Gen Popup(Clone)"));
		Assert.Equal(State.InWorldSelect, Now());
		Assert.False(scVars.bNetworkErrorPopupVisible);
		Play.NoExceptions();
	}

	[Fact]
	public void StateMachineEndsBeforeStartAndReentersTheSameState()
	{
		Play.Boot();
		// InBoot_Start moves on to InTitle inside its own start
		Assert.Equal(State.InTitle, Now());
		ToWorldSelect();

		// the store opened again from itself: the old one ends before the new starts, one is left
		Run("tap \"WorldSelect Screen(Clone)\" ActionStaminaStore", "wait 1", "tap UIController MoveForward stamina", "wait 1");
		Assert.Equal(1, Occurrences(Run("show"), "StaminaStore(Clone)"));
		Assert.Equal(State.InStamina, Now());

		// each back pops one branch
		Run("tap UIController MoveBackward", "wait 1");
		Assert.Equal(State.InStamina, Now());
		Assert.True(Play.Active("StaminaStore(Clone)"));
		Run("tap UIController MoveBackward", "wait 1");
		Assert.Equal(State.InWorldSelect, Now());
		string world = Run("show");
		Assert.Equal(1, Occurrences(world, "WorldSelect Screen(Clone)"));
		Assert.DoesNotContain("StaminaStore(Clone)", world);
		Play.NoExceptions();
	}

	[Fact]
	public void WorldAndLevelPanelsShowLocksAndStars()
	{
		Play.Boot();
		// Level keys count from zero, so L0 is level 1; the 3 and 1 stars here make the 4/15
		// below.
		PlayerPrefs.SetInt("BoulderMountain_L0_stars", 3);
		PlayerPrefs.SetInt("BoulderMountain_L1_stars", 1);
		PlayerPrefs.SetInt("MineAllMine_L2_stars", 2);
		ToWorldSelect();
		Assert.Equal("4/15", World("BoulderMountain").Stars.text);
		Assert.False(World("BoulderMountain").NewIndicator.gameObject.activeSelf);
		Assert.Equal("btn_level_locked", World("JapaneseGarden").Frame.spriteName);
		// The locked garden shows the 6 stars it needs, and the demon cave its charm and 10 stars.
		Assert.Equal("6", World("JapaneseGarden").StarsRequired.text);
		Assert.Equal("icn_charm_oni", World("OniDemons").Charm.spriteName);
		Assert.Equal("10", World("OniDemons").StarsRequired.text);
		// The trial cave has a gold frame and a try-to-buy button until it is bought.
		Assert.Equal("btn_level_gold", World("MineAllMine").Frame.spriteName);
		Assert.True(World("MineAllMine").TryBuy.activeSelf);

		// a level opens when it or the one before has stars
		Run("tap BoulderMountain ActionSelectWorld", "wait 2");
		// Level 3 opens because level 2 has a star; level 4 stays locked since neither it nor
		// level 3 has any.
		Assert.Equal("1*** 2* 3 lock lock", Tiles());
		// the unlock-all purchase opens them all
		PlayerPrefs.SetInt("BoulderMountainUnlockLevel", 1);
		// Level select is left and entered again so the tiles read the new pref.
		Run("key escape", "wait 1", "tap BoulderMountain ActionSelectWorld", "wait 2");
		Assert.Equal("1*** 2* 3 4 5", Tiles());

		// the trial cave stops at level 4 even when level 3 has stars, until it is bought
		Run("key escape", "wait 1", "tap MineAllMine ActionSelectWorld", "wait 2");
		// MineAllMine_L2 is level 3; level 4 would open by the star rule but shows stop.
		Assert.Equal("1 2 3** stop stop", Tiles());
		WorldsInfo.Purchase("MineAllMine");
		Run("key escape", "wait 1");
		Assert.Equal("btn_level", World("MineAllMine").Frame.spriteName);
		Run("tap MineAllMine ActionSelectWorld", "wait 2");
		// Once bought, level 4 opens after level 3's stars and level 5 stays locked.
		Assert.Equal("1 2 3** 4 lock", Tiles());
		Assert.False(Play.Active("BuyPanel"));
		Play.NoExceptions();
	}

	[Fact]
	public void StaminaRefillsOnePointEvery120SecondsUpToItsCap()
	{
		Play.Boot();
		PlayerPrefs.SetInt("_Stamina", 10);
		// two points and about 2 s of the third: the third comes after about 118 s more, however long the test runs
		PlayerPrefs.SetString("lastTime", DateTime.Now.AddSeconds(-242).ToString("yyyy-MM-dd H:mm:ss"));
		ToWorldSelect();
		Run("tap BoulderMountain ActionSelectWorld", "wait 1");
		Assert.Equal("12/60", Play.Label("intentsText"));
		// 100 s more makes 102 s into the third point, still short of 120.
		Run("wait 100");
		Assert.Equal("12/60", Play.Label("intentsText"));
		// 20 s more makes 122 s, so the third point lands and is saved.
		Run("wait 20");
		Assert.Equal("13/60", Play.Label("intentsText"));
		Assert.Equal(13, PlayerPrefs.GetInt("_Stamina"));

		// long away: full at 60, or 90 with the VIP pack, and the countdown stops
		PlayerPrefs.SetString("lastTime", DateTime.Now.AddHours(-5).ToString("yyyy-MM-dd H:mm:ss"));
		Run("key escape", "wait 1", "tap BoulderMountain ActionSelectWorld", "wait 1");
		Assert.Equal("60/60", Play.Label("intentsText"));
		Assert.Equal("", Play.Label("timeDownText"));
		// With StaminaMax set the cap becomes 90; lastTime is pushed back again before reentering.
		PlayerPrefs.SetInt("StaminaMax", 123);
		PlayerPrefs.SetString("lastTime", DateTime.Now.AddHours(-5).ToString("yyyy-MM-dd H:mm:ss"));
		Run("key escape", "wait 1", "tap BoulderMountain ActionSelectWorld", "wait 1");
		Assert.Equal("90/90", Play.Label("intentsText"));

		// a cave with infinite stamina plays without any and takes none
		PlayerPrefs.SetInt("_Stamina", 0);
		PlayerPrefs.SetInt("BoulderMountainVit", 1);
		Run("key escape", "wait 1", "tap BoulderMountain ActionSelectWorld", "wait 1");
		Assert.Equal("无限", Play.Label("intentsText"));
		Run("tap \"Level 1\" OnClick", "wait 2");
		Assert.True(Play.Active("HUD Screen(Clone)"));
		Assert.Equal(0, PlayerPrefs.GetInt("_Stamina"));

		// without it, under 5 points opens the stamina store and a locked level does nothing
		Play.Boot();
		ToWorldSelect();
		PlayerPrefs.SetInt("_Stamina", 4);
		// Level 2 is locked on a fresh save, so tapping it leaves the state unchanged.
		Run("tap BoulderMountain ActionSelectWorld", "wait 2", "tap \"Level 2\" OnClick", "wait 1");
		Assert.Equal(State.InLevelSelect, Now());
		// 4 is under the 5 a level costs, so the store opens, nothing is taken and no WorldLevel
		// is written.
		Run("tap \"Level 1\" OnClick", "wait 1");
		Assert.True(Play.Active("StaminaStore(Clone)"));
		Assert.Equal(4, PlayerPrefs.GetInt("_Stamina"));
		Assert.False(PlayerPrefs.HasKey("WorldLevel"));
		Play.NoExceptions();
	}
}
