/*
 * Boots the game through the Play and Engine harness, seeds PlayerPrefs, plays scripted key routes
 * on BoulderMountain's levels, and then checks the results screen, stars, stamina, item counts,
 * achievements, leaderboard and task progress, and the gacha and character unlock popups.
 * ToLevelSelect writes the seeded prefs between Boot and the world select, StartLevel enters a
 * level, and Finish plays a route, waits, and returns the ScreenResults. Win chooses the Fast,
 * Slow or Score2x-doubled route by star count. Replay re-enters the level from the results screen.
 * The gacha tests use ToGacha and OpenWith instead: they set absolute charm counts and open a
 * single chest.
 */
using System;

using UnityEngine;
using Xunit;

/// <summary>
/// After a level: results and their rewards, world complete, achievements, leaderboards
/// and tasks, the unlock popups, the WorldUnlocked splash, stats and prizes. Levels are really
/// played: BoulderMountain's level 1 has four diamonds worth 10 times the running combo.
/// </summary>
public class ResultsTests : IDisposable
{
	// level 1: three diamonds in one combo (10+20+30 = 60, two stars), then the exit
	static readonly string[] Fast = { "key down 0.2", "key right 0.6", "key right 0.6", "key up 0.2", "key left 0.4",
		"key up 0.2", "key down 0.2", "key right 0.6", "key down 0.8" };
	// level 1 with the combo broken after the first two diamonds (10+10+20 = 40, one star)
	static readonly string[] Slow = { "key down 0.2", "key right 0.6", "wait 2.5", "key right 0.6", "wait 2.5", "key up 0.2",
		"key left 0.4", "key up 0.2", "key down 0.2", "key right 0.6", "key down 0.8" };
	// level 1 through the chest (10+20+30 = 60, one token)
	static readonly string[] Chest = { "key down 0.2", "key right 0.6", "key right 0.6", "key up 0.4", "key down 0.2",
		"key left 0.4", "key up 0.2", "key down 0.2", "key right 0.6", "key down 0.8" };
	// level 4 past the miasma, level 5 past the demon
	static readonly string[] Win4 = { "key up 0.4", "key down 0.2", "key right 1.4", "key down 0.6", "key left 0.8",
		"key right 0.8", "key down 0.2" };
	/// <summary>
	/// The tests that play Win4 and Win5 first seed stars on every earlier level of the cave, so
	/// StartLevel can reach these levels.
	/// </summary>
	static readonly string[] Win5 = { "key right 1.4", "key down 0.2", "wait 1", "key left 0.2", "key down 0.8", "key right 0.2" };

	/// <summary>
	/// The object name is quoted because it contains spaces. It sits between "tap " and an action
	/// name, as in tap "Results Screen(Clone)" ActionReplayLevel.
	/// </summary>
	const string Results = "\"Results Screen(Clone)\" ";

	/// <summary>
	/// xUnit calls this after every test, so each test also runs the harness's exception check once
	/// its own asserts pass.
	/// </summary>
	public void Dispose()
	{
		Play.NoExceptions();
	}

	// boot with these int prefs (key, value, ...), take the daily gift, open BoulderMountain's levels
	static void ToLevelSelect(params object[] prefs)
	{
		// The prefs are written after Boot and before the world select opens, so the menus and
		// levels opened afterward read the seeded values.
		Play.Boot();
		// The arguments are read in key/value pairs. An odd count throws on prefs[i + 1], and a
		// pair of the wrong types throws on the cast. For example, ("_Stamina", 5) sets only
		// _Stamina to 5.
		for(int i = 0; i < prefs.Length; i += 2)
			PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
		Play.ToWorldSelect();
		Play.Run("tap BoulderMountain ActionSelectWorld", "wait 2");
	}

	// the results' replay: the intro, then its tutorial popup closed
	static void Replay()
	{
		// In a normal cave this replay costs 5 stamina.
		// RewardsComeOncePerStarCountAndStaminaOncePerLevel asserts the drop from 27 + first to 22
		// + first.
		Play.Run("tap " + Results + "ActionReplayLevel", "wait 3", "tap \"LevelIntro Overlay(Clone)\" ActionStart", "key escape");
	}

	static ScreenResults Finish(string[] route, float wait)
	{
		// The route and the wait run as two separate Run calls, so the wait begins only after the
		// last key of the route.
		Play.Run(route);
		// The invariant culture keeps a dot as the decimal separator, so 0.2f becomes "wait 0.2"
		// even on a machine whose culture writes "0,2".
		Play.Run("wait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture));
		// GameObject.Find returns null when no active object has this name, so calling Finish
		// before the results screen is up throws here instead of returning a screen.
		return GameObject.Find("Results Screen(Clone)").GetComponent<ScreenResults>();
	}

	// Score2x doubles every diamond: the fast route makes 120, three stars
	static ScreenResults Triple()
	{
		// The item is given and activated before any key of the route, so every diamond on the
		// route scores double: 60 becomes 120.
		Play.Give(TileId.Score2x, 1);
		Play.Run("tap \"HUD Screen(Clone)\" ActionScore2x");
		return Finish(Fast, 4f);
	}

	// level 1 won with one, two or three stars
	static ScreenResults Win(int stars)
	{
		// Any value other than 2 or 3 plays the Slow route. For example, Win(1) and Win(0) both
		// give a one-star win.
		return stars == 3 ? Triple() : Finish(stars == 2 ? Fast : Slow, 4f);
	}

	[Fact]
	public void WinCountsScoreUpThenShowsEarnedStarsAndNewBest()
	{
		ToLevelSelect();
		Play.StartLevel(1);
		// Waiting only 0.2 s catches the results screen while the score is still counting up,
		// before any star appears.
		Finish(Fast, 0.2f);
		string early = Play.Run("show");
		Assert.NotEqual("60", Play.Label("Score"));
		Assert.DoesNotContain("Star1", early);

		string shown = Play.Run("wait 2.5", "show");
		Assert.Equal("太棒了！", Play.Label("Title"));
		Assert.Equal("巨石关卡 1", Play.Label("Level"));
		Assert.Equal("60", Play.Label("Score"));
		Assert.Contains("Star1 [", shown);
		Assert.Contains("Star2 [", shown);
		Assert.DoesNotContain("Star3", shown);
		Assert.Contains("NewHighScore [", shown);
		// Removing every "NewHighScore [" first means a plain "HighScore [" can match only a
		// separate HighScore object, which must be absent on a new best.
		Assert.DoesNotContain("HighScore [", shown.Replace("NewHighScore [", ""));
		// Engine.log records the analytics call as text, so the test asserts the level-finished
		// event by its string.
		Assert.Contains("Umeng GA.FinishLevel level1", Engine.log);
	}

	/// <summary>
	/// The stamina reward is stars + 2, giving 3, 4 and 5. Premium comes only with three stars.
	/// </summary>
	[Theory]
	[InlineData(1, 3, 0)]
	[InlineData(2, 4, 0)]
	[InlineData(3, 5, 10)]
	public void FirstWinRewardsByStarCount(int stars, int stamina, int premium)
	{
		ToLevelSelect();
		Play.StartLevel(1);
		int premiumBefore = Play.Count(TileId.Premium);
		ScreenResults results = Win(stars);

		Assert.Equal(stars, GameController.GetInstance().GetStars());
		// 25 is the stamina left after a normal level start. The Vit cave test keeps 30, so with
		// two stars this expects 25 + 4 = 29.
		Assert.Equal(25 + stamina, PlayerPrefs.GetInt("_Stamina"));
		Assert.Equal(stamina, Play.Count(TileId.Stamina));
		Assert.Equal(premiumBefore + premium, Play.Count(TileId.Premium));
		Assert.True(results.goStarGoldReward.activeSelf);
		Assert.Equal("+ " + stamina, results.goStarGoldReward.transform.FindChild("lbCount1").GetComponent<UILabel>().text);
		// The claim marker's key ends in the star count. A two-star win writes
		// "lcBoulderMountain02".
		Assert.Equal(1, PlayerPrefs.GetInt("lcBoulderMountain0" + stars));
		Assert.Equal(stars, PlayerPrefs.GetInt("BoulderMountain_L0_stars"));
	}

	// won first with two stars (4 stamina) or one (3), then that again, three, and the other one
	[Theory]
	[InlineData(2)]
	[InlineData(1)]
	public void RewardsComeOncePerStarCountAndStaminaOncePerLevel(int first)
	{
		ToLevelSelect();
		Play.StartLevel(1);
		Win(first);
		// 25 + (first + 2): first = 2 gives 29 and first = 1 gives 28.
		Assert.Equal(27 + first, PlayerPrefs.GetInt("_Stamina"));

		// the same stars again: nothing, and the replay cost 5
		Replay();
		ScreenResults results = Win(first);
		Assert.False(results.goStarGoldReward.activeSelf);
		// The replay cost 5 and the repeat earned no stamina, so the value is 27 + first - 5. For
		// first = 2 that is 24.
		Assert.Equal(22 + first, PlayerPrefs.GetInt("_Stamina"));

		// three stars for the first time: the premium, but no stamina after the earlier win
		Replay();
		int premium = Play.Count(TileId.Premium);
		results = Triple();
		Assert.True(results.goStarGoldReward.activeSelf);
		Assert.False(results.Panel3Star.activeSelf);
		Assert.Equal(premium + 10, Play.Count(TileId.Premium));
		// A further 5 went on the replay and the new three-star reward added no stamina, so the
		// value is 22 + first - 5.
		Assert.Equal(17 + first, PlayerPrefs.GetInt("_Stamina"));

		// the other count for the first time: its panel, still no stamina
		Replay();
		// 3 - first is the count this level has not earned yet: first = 2 plays Slow for one star,
		// and first = 1 plays Fast for two.
		results = Win(3 - first);
		Assert.True(results.goStarGoldReward.activeSelf);
		Assert.Equal(12 + first, PlayerPrefs.GetInt("_Stamina"));
		// The stored stars stay at the best count, 3, even though this last win earned fewer.
		Assert.Equal(3, PlayerPrefs.GetInt("BoulderMountain_L0_stars"));
	}

	[Theory]
	[InlineData(1, 0)]
	[InlineData(2, 0)]
	[InlineData(3, 10)]
	public void VitCavePlaysFreeAndGivesNoStamina(int stars, int premium)
	{
		ToLevelSelect("BoulderMountainVit", 1);
		Play.StartLevel(1);
		// The current count is added to the expected reward, so the premium parameter acts as a
		// delta.
		premium += Play.Count(TileId.Premium);
		ScreenResults results = Win(stars);
		Assert.True(results.goStarGoldReward.activeSelf);
		Assert.Equal(premium, Play.Count(TileId.Premium));
		Assert.Equal(30, PlayerPrefs.GetInt("_Stamina"));
		Assert.Equal(0, Play.Count(TileId.Stamina));
		Assert.False(results.spBar1.activeSelf);

		// the replay is free; the same stars again give nothing
		Replay();
		Assert.Equal(30, PlayerPrefs.GetInt("_Stamina"));
		results = Win(stars);
		Assert.False(results.goStarGoldReward.activeSelf);
		Assert.Equal(premium, Play.Count(TileId.Premium));
	}

	[Fact]
	public void ReplayWithoutStaminaShowsPopupThenStaminaStore()
	{
		ToLevelSelect("_Stamina", 5);
		Play.StartLevel(1);
		// 5 stamina pays the 5 for the start, and the first two-star win adds 4, so 5 - 5 + 4 = 4.
		ScreenResults results = Finish(Fast, 4f);
		Assert.Equal(4, PlayerPrefs.GetInt("_Stamina"));

		Play.Run("tap " + Results + "ActionReplayLevel");
		// 4 is below the replay cost of 5, so the popup shows, and the stamina checked below stays
		// 4.
		Assert.True(results.GenPopupNew.activeSelf);
		Play.Run("wait 2");
		Assert.True(Play.Active("StaminaStore(Clone)"));
		Assert.False(Play.Active("Results Screen(Clone)"));
		Assert.Equal(4, PlayerPrefs.GetInt("_Stamina"));
	}

	[Fact]
	public void NewWorldBannerHoldsResultsUntilHidden()
	{
		// These seeded stars on the other levels plus this first two-star win on level 1 are what
		// unlock JapaneseGarden here.
		ToLevelSelect("BoulderMountain_L1_stars", 3, "BoulderMountain_L2_stars", 2);
		Play.StartLevel(1);
		ScreenResults results = Finish(Fast, 2f);
		Assert.Equal("STR_JAPANESE_GARDEN", GameController.GetInstance().NewWorldUnlocked());
		Assert.Equal(1, PlayerPrefs.GetInt("JapaneseGarden.unlocked"));
		Assert.Equal("日式庭院\n新关卡已开启！", Play.Label("lbNewWorldName"));
		Assert.False(results.pnlResults.activeSelf);
		Assert.False(results.Star1.gameObject.activeSelf);

		Play.Run("tap " + Results + "ActionHideNewWorld", "wait 1");
		Assert.True(results.pnlResults.activeSelf);
		Assert.False(results.pnlWorldUnlock.activeSelf);
		Assert.True(results.Star2.gameObject.activeSelf);

		// a replay that adds no stars unlocks nothing
		Replay();
		// The replay earns the same two stars again, so the cave's star total does not grow and
		// NewWorldUnlocked returns null.
		results = Finish(Fast, 2f);
		Assert.Null(GameController.GetInstance().NewWorldUnlocked());
		Assert.False(results.pnlWorldUnlock.activeSelf);
	}

	[Fact]
	public void LossShowsOutOfTimeWithoutStarsOrNext()
	{
		ToLevelSelect();
		Play.StartLevel(1);
		// FinishLevel ends the level after a single move, before any diamond is taken, so this is
		// a loss.
		Play.Run("key down 0.2", "tap UIController FinishLevel", "wait 2");
		ScreenResults results = GameObject.Find("Results Screen(Clone)").GetComponent<ScreenResults>();
		Assert.Equal("时间到了！", results.Title.text);
		Assert.False(results.Next.gameObject.activeSelf);
		Assert.False(results.Stats.enabled);
		Assert.False(results.Star1.enabled || results.Star2.enabled || results.Star3.enabled);
		Assert.False(results.goStarGoldReward.activeSelf);
		// A loss writes no claim marker and gives no reward, so stamina stays at the 25 left after
		// the start.
		Assert.False(PlayerPrefs.HasKey("lcBoulderMountain01"));
		Assert.Equal(25, PlayerPrefs.GetInt("_Stamina"));

		Play.Run("tap " + Results + "ActionTitleScreen", "wait 3");
		Assert.True(Play.Active("WorldSelect Screen(Clone)"));
	}

	[Fact]
	public void ResultButtonsOpenTheirScreensAndBackLeavesForLevelSelect()
	{
		ToLevelSelect();
		Play.StartLevel(1);
		Finish(Fast, 1f);
		// The two arrays are matched by index, so each action's screen must sit at the same
		// position, and the arrays need the same length.
		string[] actions = { "ActionOptions", "ActionStore", "ActionStaminaStore", "ActionStats", "ActionCharacter", "ActionSpinner", "ActionGacha" };
		string[] screens = { "Options Screen", "Store Screen", "StaminaStore", "Stats Screen", "Character Screen", "Spinner Overlay", "Gacha Screen" };
		for(int i = 0; i < actions.Length; i++)
		{
			Play.Run("tap " + Results + actions[i], "wait 2");
			Assert.True(Play.Active(screens[i] + "(Clone)"), screens[i]);
			// MoveBackward must return to the results screen each time, or the next tap in the
			// loop would miss it.
			Play.Run("tap UIController MoveBackward", "wait 2");
			Assert.True(Play.Active("Results Screen(Clone)"), "back from " + screens[i]);
		}
		// Back from the results screen leaves for level select, unlike the screens opened from it.
		Play.Run("key escape", "wait 3");
		Assert.True(Play.Active("LevelSelect Screen(Clone)"));
	}

	[Fact]
	public void NextOnLevelFourGoesToLevelSelectWithTeachPanel()
	{
		ToLevelSelect("BoulderMountain_L0_stars", 1, "BoulderMountain_L1_stars", 1, "BoulderMountain_L2_stars", 1);
		Play.StartLevel(4);
		Finish(Win4, 2f);
		Play.Run("tap " + Results + "ActionNextLevel", "wait 3");
		Assert.True(Play.Active("LevelSelect Screen(Clone)"));
		Assert.True(Play.Active("TeachPanel(Clone)"));
		Assert.True(ScreenResults.isTeachStep);
		Assert.Equal(666, PlayerPrefs.GetInt("Teach"));
	}

	[Fact]
	public void FirstClearOfLastLevelGivesBonusThenWorldComplete()
	{
		ToLevelSelect("BoulderMountain_L0_stars", 1, "BoulderMountain_L1_stars", 1, "BoulderMountain_L2_stars", 1,
			"BoulderMountain_L3_stars", 1);
		Play.StartLevel(5);
		Finish(Win5, 2f);
		Assert.Equal("CompleteBoulderMountain", PlayerPrefs.GetString("Achievements"));
		int premium = Play.Count(TileId.Premium);

		Play.Run("tap " + Results + "ActionNextLevel", "wait 3");
		Assert.True(Play.Active("guoGuanPrice"));
		Assert.False(Play.Active("WorldComplete Screen(Clone)"));
		Play.Run("tap UIController CloseGuoGuan", "wait 1");
		// The premium bonus is counted only once the popup is closed through CloseGuoGuan, and the
		// world complete screen appears only after that.
		Assert.Equal(premium + 50, Play.Count(TileId.Premium));
		Assert.Equal(30, PlayerPrefs.GetInt("_Stamina"));
		Assert.True(Play.Active("WorldComplete Screen(Clone)"));
		Assert.Equal("CharacterSelect", GameObject.Find("Miner(Clone)").GetComponentInChildren<Animator>().lastTrigger);

		Play.Run("tap \"WorldComplete Screen(Clone)\" OnButtonExit", "wait 3");
		Assert.True(Play.Active("WorldSelect Screen(Clone)"));
		Assert.False(Play.Active("Miner(Clone)"));
	}

	[Fact]
	public void RecheckAllQueuesUnlockedCharactersAndCompletedCaves()
	{
		Play.Boot();
		PlayerPrefs.SetInt("Charm_Crystal.collected", 4);
		PlayerPrefs.SetInt("BoulderMountain_L4_stars", 1);
		PlayerPrefs.SetInt("JapaneseGarden_L3_stars", 3);
		// Level L4 has stars, so the cave counts as complete. Four crystal charms are not yet the
		// five the character needs.
		Achievements.RecheckAll();
		Assert.Equal("CompleteBoulderMountain", PlayerPrefs.GetString("Achievements"));

		PlayerPrefs.SetInt("Charm_Crystal.collected", 5);
		Achievements.RecheckAll();
		// The second check appends the character unlock to the same comma-separated string and
		// keeps the cave entry ahead of it.
		Assert.Equal("CompleteBoulderMountain,UnlockcharCrystal", PlayerPrefs.GetString("Achievements"));
	}

	[Fact]
	public void ChestsCountForLeaderboardAndTask8AndNewBestPostsTotal()
	{
		ToLevelSelect("BoulderMountain_L1_score", 500);
		Play.StartLevel(1);
		Play.Run(Chest);
		Play.Run("wait 2");
		// chests go to the gacha screen first; its back leads to the results
		Assert.True(Play.Active("Gacha Screen(Clone)"));
		Play.Run("tap UIController MoveBackward", "wait 2");
		Assert.True(Play.Active("Results Screen(Clone)"));
		// The seeded 500 for level L1 is added to this run's new best on level L0.
		int total = 500 + GameController.GetInstance().GetScore();
		Assert.Equal(total, PlayerPrefs.GetInt("LeaderboardScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("LeaderboardChests"));
		Assert.Equal(1, TaskManager.Instance.GetProgress("Task8"));

		// the same score again is no new best: the total is not posted, the chest still counts
		PlayerPrefs.SetInt("BoulderMountain_L2_score", 100);
		Replay();
		Play.Run(Chest);
		Play.Run("wait 2", "tap UIController MoveBackward", "wait 2");
		Assert.Equal(total, PlayerPrefs.GetInt("LeaderboardScore"));
		Assert.Equal(2, PlayerPrefs.GetInt("LeaderboardChests"));
		Assert.Equal(2, TaskManager.Instance.GetProgress("Task8"));

		TaskEventArgs other = new TaskEventArgs();
		other.id = "Enemy3";
		other.amount = 5;
		// A check for a different task id must leave Task8's progress at 2.
		MesManager.Instance.Check(other);
		Assert.Equal(2, TaskManager.Instance.GetProgress("Task8"));
	}

	// world select, then the gacha screen that opens the unlock popups
	static void ToGacha()
	{
		Play.Boot();
		Play.ToWorldSelect();
		// The gacha screen is opened from world select, with no level played.
		Play.Run("tap \"WorldSelect Screen(Clone)\" ActionGacha", "wait 1");
		Assert.True(Play.Active("Gacha Screen(Clone)"));
	}

	const string Gacha = "tap \"Gacha Screen(Clone)\" ";

	static int CharmsCollected()
	{
		int collected = 0;
		// Sums the collected count of every charm that GachaManager lists.
		foreach(MysteryBox.CharmInfo charm in GachaManager.GetInstance().GetCharms())
			collected += GachaManager.GetInstance().GetCharmsCollected(charm.ID);
		return collected;
	}

	// on the gacha screen: these charm counts, one chest of that kind, opened
	static void OpenWith(int crystal, int map, int oni, TileId chest)
	{
		// The counts are set outright, not added. With crystal 5, map 3 and oni 10 every
		// collection is full, as
		// CompletedCollectionsGiveTheBundleAndTheCaveThenNothingIsLeftToDraw shows.
		PlayerPrefs.SetInt("Charm_Crystal.collected", crystal);
		PlayerPrefs.SetInt("Charm_TreasureMap.collected", map);
		PlayerPrefs.SetInt("Charm_OniMask.collected", oni);
		Play.Give(chest, 1);
		// The 0.1 s wait lets any unlock popup come up before the caller checks it.
		Play.Run(Gacha + "ActionOpen", "wait 0.1");
	}

	[Fact]
	public void ChestWonInPlayOpensForOneCharmThenOpenWithNoChestDoesNothing()
	{
		ToLevelSelect();
		Play.StartLevel(1);
		Play.Run(Chest);
		Play.Run("wait 2");
		Assert.Equal("1", Play.Label("lbChests"));
		Assert.True(Play.Active("Box"));

		Play.Run(Gacha + "ActionOpen");
		Assert.Equal(1, CharmsCollected());
		Assert.Equal(0, GachaManager.GetInstance().TotalTokens());
		Assert.Equal("0", Play.Label("lbChests"));
		Assert.StartsWith("1/", Play.Label("lbCharmCount"));

		// With no chest left, opening adds no charm. BoxExited then takes the box away.
		Play.Run(Gacha + "ActionOpen", "tap Box BoxExited");
		Assert.Equal(1, CharmsCollected());
		Assert.False(Play.Active("Box"));
		Play.Run(Gacha + "ActionContinue", "wait 2");
		Assert.True(Play.Active("Results Screen(Clone)"));
	}

	[Fact]
	public void CrystalCollectionCompletedUnlocksTheCharacterAndItsTimeBonus()
	{
		const string Characters = "tap \"Character Screen(Clone)\" ";
		// Map 3 and oni 10 are already full, so crystal is the only collection left to draw from,
		// and the reward chest below must give its fifth charm.
		ToLevelSelect("Charm_Crystal.collected", 4, "Charm_TreasureMap.collected", 3, "Charm_OniMask.collected", 10);
		// one charm short: locked with its count, choosing it changes nothing
		Play.Run("tap \"LevelSelect Screen(Clone)\" ActionCharacter", "wait 1", Characters + "ActionSelect 1");
		Assert.Equal("4/5", Play.Label("Character 1/goLocked/lbCount"));
		Assert.Equal("每关多10秒时间", Play.Label("Character 1/lbBonus"));
		Assert.True(Play.Active("Character 0/goCurrent"));
		Assert.Equal("charMiner", CharacterManager.GetInstance().CharacterID);

		// the last charm: the unlock popup, which back closes alone
		Play.Give(TileId.Token_Reward, 1);
		Play.Run("key escape", "wait 1", "tap \"LevelSelect Screen(Clone)\" ActionGacha", "wait 1", Gacha + "ActionOpen", "wait 0.1");
		Assert.Equal("集齐水晶护符，解锁了新角色水晶！", Play.Label("MainText"));
		Assert.True(CharacterManager.GetInstance().NewCharacterAvailable);
		Play.Run("key escape");
		Assert.False(Play.Active("Unlock Character(Clone)"));
		Assert.True(Play.Active("Gacha Screen(Clone)"));

		Play.Run(Gacha + "ActionContinue", "wait 1", "tap \"LevelSelect Screen(Clone)\" ActionCharacter", "wait 1", Characters + "ActionSelect 1");
		Assert.False(CharacterManager.GetInstance().NewCharacterAvailable);
		Assert.False(Play.Active("Character 1/goLocked"));
		Assert.True(Play.Active("Character 1/goCurrent"));
		Assert.Equal("charCrystal", PlayerPrefs.GetString("Character"));
		Play.Run("key escape", "wait 1");
		Play.StartLevel(1);
		// Playing as the unlocked character adds time, so the clock starts above the usual 120.
		Assert.True(GameController.GetInstance().GetTimeLeft() > 120f);
	}

	[Fact]
	public void CompletedCollectionsGiveTheBundleAndTheCaveThenNothingIsLeftToDraw()
	{
		ToGacha();
		int premium = Play.Count(TileId.Premium);
		// Crystal and oni are full, so the purchase chest draws the third map charm, which
		// completes the map collection and gives its bundle: 100 premium and one chest.
		OpenWith(5, 2, 10, TileId.Token_Purchase);
		Assert.Equal("集齐藏宝图，获得了晶钻宝藏！", Play.Label("MainText"));
		Assert.Equal("Treasure", GameObject.Find("Event - Unlock Bundle(Clone)").GetComponent<UnlockBundle>().Texture.mainTexture.name);
		Assert.Equal(premium + 100, Play.Count(TileId.Premium));
		Assert.Equal(0, Play.Count(TileId.Token_Purchase));
		Assert.Equal("1", Play.Label("lbChests"));
		Play.Run("tap \"Event - Unlock Bundle(Clone)\" ActionBack");
		Assert.False(Play.Active("Event - Unlock Bundle(Clone)"));

		// the bundle's chest completes the cave's collection
		PlayerPrefs.SetInt("Charm_OniMask.collected", 9);
		Play.Run(Gacha + "ActionOpen");
		Assert.Equal(1, PlayerPrefs.GetInt("OniDemons.unlocked"));

		Play.Give(TileId.Token, 1);
		// Every collection is full now, so the open takes no token and the map count stays at 3.
		Play.Run(Gacha + "ActionOpen");
		Assert.Equal(1, Play.Count(TileId.Token));
		Assert.Equal(3, GachaManager.GetInstance().GetCharmsCollected("Charm_TreasureMap"));
	}

	[Fact]
	public void UnlockCharacterSwitchPlaysAsTheNewCharacter()
	{
		ToGacha();
		// Only crystal is not full, so the token gives its fifth charm and the unlock popup with
		// the character.
		OpenWith(4, 3, 10, TileId.Token);
		Assert.True(Play.Active("Crystal(Clone)"));
		Play.Run("tap \"Unlock Character(Clone)\" ActionSwitchCharacter");
		Assert.False(Play.Active("Unlock Character(Clone)"));
		Assert.False(Play.Active("Crystal(Clone)"));
		Assert.Equal("charCrystal", CharacterManager.GetInstance().CurCharacterInfo.ID);
		Assert.Equal("charCrystal", PlayerPrefs.GetString("Character"));
	}

	[Fact]
	public void RewardBundleGivesItsItemsAndMakesPowerUpsAvailable()
	{
		ToGacha();
		int premium = Play.Count(TileId.Premium);
		BundlesInfo bundles = BundlesInfo.Load();
		// The bundles are granted directly, without any screen. Between them they give the items,
		// the premium and the chest checked below.
		bundles.RewardBundle("bundlePowerUps");
		bundles.RewardBundle("bundleTreasure");
		PowerUpManager powerUps = GameController.GetInstance().GetPowerUpManager();
		Assert.Equal(3, Play.Count(TileId.Dynamite));
		Assert.Equal(3, Play.Count(TileId.FreeFloat));
		Assert.True(powerUps.IsAvailable(TileId.Dynamite) && powerUps.IsAvailable(TileId.StopTime));
		Assert.Equal(premium + 100, Play.Count(TileId.Premium));
		Assert.Equal(1, Play.Count(TileId.Token));
		// Premium is counted as an item but is not a power-up.
		Assert.False(powerUps.IsAvailable(TileId.Premium));
	}

	[Fact]
	public void StatsShowCaveAndSkinCharmsPrizesAndBothLeadToStores()
	{
		Play.Boot();
		PlayerPrefs.SetInt("Charm_Crystal.collected", 7);
		PlayerPrefs.SetInt("Charm_OniMask.collected", 4);
		Play.ToWorldSelect();
		Play.Run("tap \"WorldSelect Screen(Clone)\" ActionStats", "wait 1");
		Transform grid = GameObject.Find("Stats Screen(Clone)").GetComponent<ScreenStats>().Grid.transform;
		// The grid holds three children. Only the first and third carry a StatContainer.
		Assert.Equal(3, grid.childCount);
		StatContainer crystal = grid.GetChild(0).GetComponent<StatContainer>();
		StatContainer oni = grid.GetChild(2).GetComponent<StatContainer>();
		Assert.Null(grid.GetChild(1).GetComponent<StatContainer>());
		// The stored count of 7 is shown capped at the collection size, as 5/5.
		Assert.Equal("水晶 5/5", crystal.RewardName.text + " " + crystal.Count.text);
		Assert.Equal("鬼怪洞穴 4/10", oni.RewardName.text + " " + oni.Count.text);
		Assert.True(crystal.Unlocked.activeSelf);
		Assert.False(oni.Unlocked.activeSelf);

		string[] screens = { "Stats Screen", "Prizes Screen" };
		for(int i = 0; i < screens.Length; i++)
		{
			string screen = "\"" + screens[i] + "(Clone)\" ";
			Play.Run("tap " + screen + "ActionStore", "wait 1");
			Assert.True(Play.Active("Store Screen(Clone)"));
			Play.Run("tap UIController MoveBackward", "wait 1", "tap " + screen + "ActionStaminaStore", "wait 1");
			Assert.True(Play.Active("StaminaStore(Clone)"), screens[i]);
			Play.Run("tap UIController MoveBackward", "wait 1", "key escape", "wait 1");
			Assert.False(Play.Active(screens[i] + "(Clone)"));
			// After the stats pass, the loop reaches the prizes screen through the gacha screen.
			// Closing prizes leaves the gacha screen active, which the final assert checks.
			if(i == 0)
			{
				// prizes open from the gacha screen
				Play.Run("tap \"WorldSelect Screen(Clone)\" ActionGacha", "wait 1", "tap UIController MoveForward prizes", "wait 1");
				Assert.True(Play.Active("Prizes Screen(Clone)"));
			}
		}
		Assert.True(Play.Active("Gacha Screen(Clone)"));
	}
}
