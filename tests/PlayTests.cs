using System;
using System.Collections.Generic;

using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level: loading, the tile game, HUD, continue, pause, power-ups, tutorials and
/// camera, on BoulderMountain's shipped levels (cells counted from the bottom left; 10 points a diamond
/// times the running combo). Level 1: player (1,5), boulder (3,5), diamonds (5,6) (4,4) (7,4), exit (8,1).
/// Level 2: demons walled in at (2,4) and (6,4) under boulders. Level 3: boulder (2,6) over magic wall
/// (2,4) over miasma (2,3); diamond (5,6) over magic wall (5,4). Level 4: diamond (1,6) over the player
/// (1,4); miasmas (3,3) and (5,3) under dirt. Level 5: player (1,6), a demon patrolling row 4 (2..7).
/// </summary>
public class PlayTests : IDisposable
{
	// level 1: push, dig, two diamonds in one combo, the third, then down to the exit (60 points)
	static readonly string[] Win1 = { "key right 0.4", "key up 0.2", "key right 0.4", "key down 0.4", "key left 0.2", "wait 0.3",
		"key right 0.2", "key right 0.4", "wait 0.3", "key right 0.2", "key down 0.8", "wait 2" };

	const string Hud = "tap \"HUD Screen(Clone)\" ";
	const string Cont = "tap \"Continue(Clone)\" ";
	const string Pause = "tap \"Pause Screen(Clone)\" ";

	public void Dispose()
	{
		Play.NoExceptions();
	}

	// boot with levels 1-4 cleared and these int prefs (key, value, ...), take the daily gift, open BoulderMountain
	static void ToLevelSelect(params object[] prefs)
	{
		Play.Boot();
		for(int i = 0; i < 4; i++)
			PlayerPrefs.SetInt("BoulderMountain_L" + i + "_stars", 1);
		for(int i = 0; i < prefs.Length; i += 2)
			PlayerPrefs.SetInt((string)prefs[i], (int)prefs[i + 1]);
		Play.ToWorldSelect();
		Play.Run("tap BoulderMountain ActionSelectWorld", "wait 2");
	}

	static void Open(int level, params object[] prefs)
	{
		ToLevelSelect(prefs);
		Play.StartLevel(level);
	}

	static GameController Game { get { return GameController.GetInstance(); } }

	static TileDynamic At(int x, int y)
	{
		List<TileDynamic> tiles = Game.GetTile(new IntVector2(x, y)).dynamicTiles;
		return tiles == null || tiles.Count == 0 ? null : tiles[0];
	}

	static T Find<T>() where T : TileDynamic
	{
		for(int y = 0; y < 8; y++)
			for(int x = 0; x < 10; x++)
				if(At(x, y) is T)
					return (T)At(x, y);
		return null;
	}

	static bool Pooled(string name)
	{
		return ObjectPool.Instance.transform.Find(name) != null;
	}

	static Transform Camera { get { return GameObject.Find("Main Camera").transform; } }

	static UIController.State State { get { return UIController.GetInstance().GetCurrentScreenState(); } }

	// level 4: up under the diamond, back down: it falls after the player and lands on it
	static void DieUnderDiamond()
	{
		Play.Run("key up 0.2", "key down 0.2", "wait 1");
	}

	[Fact]
	public void LoadingFadesBuildsTheLevelAndTheIntroStartsPlay()
	{
		ToLevelSelect();
		AudioSource music = GameObject.Find("SoundManager Music").GetComponent<AudioSource>();
		Assert.Equal("Menu", music.clip.name);
		Play.Run("tap \"Level 1\" OnClick");
		ScreenScrim scrim = GameObject.Find("Fade Scrim").GetComponent<ScreenScrim>();
		Assert.True(scrim.IsFading());
		// loading starts behind a black screen
		for(int i = 0; i < 90 && State != UIController.State.InLoadingGame; i++)
			Engine.Step(Commands.FrameTime);
		Assert.Equal(UIController.State.InLoadingGame, State);
		Assert.Equal(1f, scrim.GetOpacity());
		Assert.Equal("Game", music.clip.name);
		Play.Run("wait 3");

		string shown = Play.Run("show");
		Assert.False(scrim.IsFading());
		Assert.Equal(0f, scrim.GetOpacity());
		Assert.Contains("HUD Screen(Clone)", shown);
		Assert.Equal("巨石关卡 1", Play.Label("lbLevelName"));
		Assert.Equal("巨石关卡 1", scVars.sCurrentLevelName);
		Assert.Equal(1, scVars.gameLevel);
		Assert.Contains("Main Camera: Player", shown);
		Assert.Contains("  6: Wall Dirt Dirt Dirt Dirt Empty Dirt Token Dirt Wall", shown);
		// the clock waits behind the intro
		Play.Run("wait 2");
		Assert.Equal("120", Play.Label("lbTime"));

		shown = Play.Run("tap \"LevelIntro Overlay(Clone)\" ActionStart", "key escape", "wait 1", "show");
		Assert.DoesNotContain("LevelIntro Overlay(Clone)", shown);
		Assert.Equal("119", Play.Label("lbTime"));
		Assert.Equal(UIController.State.InGame, State);
	}

	[Fact]
	public void PlayerWalksPushesDigsCollectsAndBouldersFall()
	{
		Open(1);
		Play.Run("key right 0.2");
		Assert.IsType<TilePlayer>(At(2, 5));
		// pushed into the empty cell; the next push meets dirt and nobody moves
		Play.Run("key right 0.2");
		Assert.IsType<TilePlayer>(At(3, 5));
		Assert.IsType<TileBoulder>(At(4, 5));
		Play.Run("key right 0.2");
		Assert.IsType<TilePlayer>(At(3, 5));
		Assert.IsType<TileBoulder>(At(4, 5));
		// up and right digging to the diamond
		string shown = Play.Run("key up 0.2", "key right 0.4", "wait 0.3", "show");
		Assert.Contains("  6: Wall Dirt Dirt Empty Empty Empty Dirt Token Dirt Wall", shown);
		Assert.Equal(WorldsInfo.Load().blueDiamondPoints.ToString(), Play.Label("lbScore"));
		Assert.Equal("1/3", Play.Label("lbDiamonds"));
		// the boulder stands on the diamond (4,4); taken from the side, the boulder drops into its cell
		Play.Run("key down 0.4", "key left 0.2");
		Assert.IsType<TileBoulder>(At(4, 5));
		Play.Run("key right 0.2", "wait 0.5");
		Assert.IsType<TileBoulder>(At(4, 4));
		Assert.Null(At(4, 5));
		Assert.Equal("2/3", Play.Label("lbDiamonds"));
	}

	[Fact]
	public void FallingKillsOnlyWhatItLandsOn()
	{
		Open(4);
		// under the resting diamond the player lives
		Play.Run("key up 0.2", "wait 1");
		Assert.IsType<TilePlayer>(At(1, 5));
		Assert.IsType<TileDiamond>(At(1, 6));
		// stepping away from under it: it falls after and lands on the player
		Play.Run("key down 0.2", "wait 1");
		Assert.Null(Find<TilePlayer>());
		Assert.IsType<TileDiamond>(At(1, 5));
		Assert.Equal("你被击倒了！", Play.Label("lbTitle"));
		Assert.Equal(UIController.State.InContinue, State);
	}

	[Fact]
	public void MagicWallSwapsFallingTilesAndKillsTheEnemyBelow()
	{
		Open(3);
		TileMagicWall wall = (TileMagicWall)At(2, 4);
		TileBoulder boulder = (TileBoulder)At(2, 6);
		TileMiasma miasma = (TileMiasma)At(2, 3);
		// dig under the boulder and step on: while the miasma is frozen the boulder rests on the wall,
		// after the thaw it falls into the wall and comes out a diamond over the miasma
		Play.Give(TileId.StopTime, 1);
		Play.Run(Hud + "ActionStopTime", "key right 0.2", "key right 0.2", "wait 1");
		Assert.IsType<TileBoulder>(At(2, 5));
		Assert.False(miasma.IsKilled);
		Play.Run("wait 4");
		Assert.True(boulder.IsKilled);
		Assert.True(miasma.IsKilled);
		Assert.Single(Game.GetTile(new IntVector2(2, 3)).dynamicTiles);
		Assert.IsType<TileDiamond>(At(2, 3));
		Assert.Equal("Begin", wall.anim.lastTrigger);
		Assert.True(wall.TriggerVFX.GetComponent<ParticleSystem>().isPlaying);
		Assert.True(Pooled("VFX_MiasmaPoof(Clone)"));
		// a diamond through the other wall comes out a boulder
		Play.Run("key right 0.4", "key right 0.2", "wait 1");
		Assert.IsType<TileBoulder>(At(5, 3));
		Assert.Null(At(5, 6));
	}

	[Fact]
	public void MiasmaRisesAfterItsHoverTimeAndKillsUnlessFrozen()
	{
		Open(4);
		TileMiasma miasma = (TileMiasma)At(3, 3);
		TilePlayer player = Find<TilePlayer>();
		// onto the dirt above the miasma; from that step the cell above it is free
		Engine.Press("right");
		while(player.tileGridPosition != new IntVector2(3, 4))
			Engine.Step(Commands.FrameTime);
		Engine.Release("right");
		Play.Run("wait 0.2");
		Assert.Equal(new IntVector2(3, 3), miasma.tileGridPosition);
		Play.Run("wait 0.1");
		Assert.Equal(new IntVector2(3, 4), miasma.tileGridPosition);
		Play.Run("wait 0.5");
		Assert.True(player.IsKilled);
		Assert.Contains("Continue(Clone)", Play.Run("show"));
		Play.NoExceptions();

		// OniDemons level 3: miasma (3,2) under dirt below a demon's row; frozen, it lets the player
		// into its cell unharmed, after the thaw it rises into the row and kills the demon
		Play.Boot();
		PlayerPrefs.SetInt("OniDemons.unlocked", 1);
		PlayerPrefs.SetInt("OniDemons_L0_stars", 1);
		PlayerPrefs.SetInt("OniDemons_L1_stars", 1);
		Play.ToWorldSelect();
		Play.Run("tap OniDemons ActionSelectWorld", "wait 2", "tap \"Level 3\" OnClick", "wait 3", "tap \"LevelIntro Overlay(Clone)\" ActionStart");
		Play.Give(TileId.StopTime, 1);
		miasma = (TileMiasma)At(3, 2);
		player = Find<TilePlayer>();
		TileOniDemon demon = Find<TileOniDemon>();
		Play.Run(Hud + "ActionStopTime", "key down 0.2", "key right 0.2", "key down 0.4", "key right 0.2", "key down 0.2", "wait 0.5");
		Assert.Equal(new IntVector2(3, 2), player.tileGridPosition);
		Assert.False(player.IsKilled);
		Play.Run("key left 0.2", "wait 5");
		Assert.True(demon.IsKilled);
		Assert.Equal(new IntVector2(3, 4), miasma.tileGridPosition);
		Assert.False(player.IsKilled);
	}

	[Fact]
	public void DemonPatrolsTurnsWhenBlockedAndWalksIntoThePlayer()
	{
		Open(5);
		TileOniDemon demon = Find<TileOniDemon>();
		HashSet<int> seen = new HashSet<int>();
		List<int> turns = new List<int>();
		int last = demon.tileGridPosition.x;
		int dir = 0;
		for(int i = 0; i < 150; i++)
		{
			Engine.Step(Commands.FrameTime);
			int x = demon.tileGridPosition.x;
			Assert.Equal(4, demon.tileGridPosition.y);
			seen.Add(x);
			if(x != last)
			{
				if(dir != 0 && Math.Sign(x - last) != dir)
					turns.Add(last);
				dir = Math.Sign(x - last);
				last = x;
			}
		}
		Assert.Equal(new HashSet<int> { 2, 3, 4, 5, 6, 7 }, seen);
		Assert.Contains(2, turns);
		Assert.Contains(7, turns);

		// the player drops into the row: the demon comes on and kills it
		Play.Run("key down 0.2", "key right 0.2", "key down 0.2", "wait 3");
		Assert.Null(Find<TilePlayer>());
		Assert.False(demon.IsKilled);
		Assert.Equal("你被击倒了！", Play.Label("lbTitle"));
	}

	[Fact]
	public void BoulderOnADemonBlowsItUp()
	{
		Open(2);
		TileOniDemon demon = (TileOniDemon)At(2, 4);
		Play.Run("key right 0.2", "key right 0.2", "wait 1");
		Assert.True(demon.IsKilled);
		Assert.IsType<TileBoulder>(At(2, 4));
		Assert.True(Pooled("ExplodeRed(Clone)"));
		Assert.IsType<TileOniDemon>(At(6, 4));
	}

	[Fact]
	public void ExitOpensWithTheDiamondsNeeded()
	{
		Open(1);
		// down the left side and along the bottom past one diamond: the exit stays shut
		Play.Run("key down 0.8", "key right 1.6", "wait 0.3", "key right 0.4");
		Assert.IsType<TilePlayer>(At(7, 1));
		Assert.False(Game.IsExitOpen());
		Assert.Equal(UIController.State.InGame, State);
	}

	[Fact]
	public void WinningCountsStarsKeepsTheBestAndGoesToResults()
	{
		// 60 reaches the first two of 30/60/100; a worse best gives way
		Open(1, "BoulderMountain_L0_score", 50);
		Play.Run(Win1);
		string shown = Play.Run("show");
		Assert.Contains("Results Screen(Clone)", shown);
		Assert.Contains("Main Camera: LevelSelect", shown);
		Assert.Equal(2, Game.GetStars());
		Assert.Equal(50, Game.GetHighScore());
		Assert.False(Game.IsFirstWin());
		Assert.Equal(2, PlayerPrefs.GetInt("BoulderMountain_L0_stars"));
		Assert.Equal(60, PlayerPrefs.GetInt("BoulderMountain_L0_score"));
		// played again, the intro shows them
		Play.Run("tap \"Results Screen(Clone)\" ActionReplayLevel", "wait 3");
		Assert.Equal("60", Play.Label("lbBestScore"));
		Assert.True(Play.Active("spStar2"));
		Assert.False(Play.Active("spStar3"));
		Play.NoExceptions();

		// a better best stays
		Open(1, "BoulderMountain_L0_stars", 3, "BoulderMountain_L0_score", 100);
		Play.Run(Win1);
		Assert.Equal(2, Game.GetStars());
		Assert.Equal(3, PlayerPrefs.GetInt("BoulderMountain_L0_stars"));
		Assert.Equal(100, PlayerPrefs.GetInt("BoulderMountain_L0_score"));
	}

	[Fact]
	public void ChestTakenGoesToGachaAfterTheWin()
	{
		Open(1);
		Play.Run("key right 0.4", "key up 0.2", "key right 0.4", "key down 0.4", "key left 0.2", "wait 0.3", "key right 0.2",
			"key right 0.4", "wait 0.3", "key right 0.2", "key up 0.4", "key left 0.2", "wait 0.3");
		Assert.Equal(1, Play.Count(TileId.Token));
		Assert.Equal(1, Game.GetTokens());
		Play.Run("key right 0.2", "key down 1.4", "wait 3");
		Assert.True(Play.Active("Gacha Screen(Clone)"));
	}

	[Fact]
	public void ContinueRespawnsForPremiumElseOpensTheGoldPanel()
	{
		Open(4);
		Play.Give(TileId.Premium, 20 - Play.Count(TileId.Premium));
		DieUnderDiamond();
		string shown = Play.Run(Cont + "ActionContinue", "wait 1", "show");
		Assert.Equal(0, Play.Count(TileId.Premium));
		Assert.Equal("0", Play.Label("lbGold"));
		Assert.DoesNotContain("Continue(Clone)", shown);
		Assert.IsType<TilePlayer>(At(1, 4));

		// out of time, without premium: the gold panel (its buy and close are in StoreTests)
		Play.Run("wait 121");
		Assert.Equal("时间到了！", Play.Label("lbTitle"));
		Play.Run(Cont + "ActionContinue", "wait 1");
		Assert.True(Play.Active("goldPanel"));
		Assert.Equal(UIController.State.InContinue, State);
	}

	[Fact]
	public void ContinueRestartsAndQuits()
	{
		Open(4);
		DieUnderDiamond();
		Play.Run(Cont + "ActionRestart", "wait 1");
		Assert.True(Play.Active("LevelIntro Overlay(Clone)"));
		Assert.IsType<TileDiamond>(At(1, 6));
		Assert.IsType<TilePlayer>(At(1, 4));

		Play.Run("tap \"LevelIntro Overlay(Clone)\" ActionStart", "key escape");
		DieUnderDiamond();
		string shown = Play.Run(Cont + "ActionQuit", "wait 3", "show");
		Assert.Contains("LevelSelect Screen(Clone)", shown);
		Assert.Contains("Main Camera: LevelSelect", shown);
	}

	[Fact]
	public void PauseStopsTheClockResumesAndOpensOptions()
	{
		Open(4);
		Play.Run(Hud + "ActionPause", "wait 2");
		Assert.Equal("巨石关卡 4", Play.Label("LevelName"));
		Assert.Equal("120", Play.Label("lbTime"));
		Play.Run(Pause + "ActionResume", "wait 1");
		Assert.False(Play.Active("Pause Screen(Clone)"));
		Assert.Equal("119", Play.Label("lbTime"));
		// the Pause button both ways, then back resumes too
		Play.Run("key Pause", "wait 1");
		Assert.True(Play.Active("Pause Screen(Clone)"));
		Play.Run("key Pause", "wait 1");
		Assert.False(Play.Active("Pause Screen(Clone)"));
		Play.Run("key Pause", "key escape", "wait 1");
		Assert.False(Play.Active("Pause Screen(Clone)"));
		Assert.Equal(UIController.State.InGame, State);
		// options and back
		Play.Run(Hud + "ActionPause", Pause + "ActionOptions", "wait 1");
		Assert.True(Play.Active("Options Screen(Clone)"));
		Play.Run("key escape", "wait 1");
		Assert.True(Play.Active("Pause Screen(Clone)"));
	}

	[Fact]
	public void PauseRestartCostsStaminaAndLeaves()
	{
		Open(4);
		int stamina = PlayerPrefs.GetInt("_Stamina");
		Play.Run(Hud + "ActionPause", Pause + "ActionRestart", "wait 1");
		Assert.Equal(stamina - 5, PlayerPrefs.GetInt("_Stamina"));
		Assert.True(Play.Active("LevelIntro Overlay(Clone)"));
		// with too little, the popup, closed by back
		PlayerPrefs.SetInt("_Stamina", 4);
		Play.Run("tap \"LevelIntro Overlay(Clone)\" ActionStart", "key escape", Hud + "ActionPause", Pause + "ActionRestart", "wait 1");
		Assert.True(Play.Active("Gen PopupOne(Clone)"));
		Assert.False(Play.Active("LevelIntro Overlay(Clone)"));
		Play.Run("key escape");
		Assert.False(Play.Active("Gen PopupOne(Clone)"));
		Assert.True(Play.Active("Pause Screen(Clone)"));
		// the cave's Vit 1 restarts for nothing
		PlayerPrefs.SetInt("BoulderMountainVit", 1);
		Play.Run(Pause + "ActionRestart", "wait 1");
		Assert.Equal(4, PlayerPrefs.GetInt("_Stamina"));
		Assert.True(Play.Active("LevelIntro Overlay(Clone)"));

		Play.Run("tap \"LevelIntro Overlay(Clone)\" ActionStart", "key escape", Hud + "ActionPause", Pause + "ActionLevelSelect", "wait 3");
		Assert.True(Play.Active("LevelSelect Screen(Clone)"));
		Play.StartLevel(4);
		string shown = Play.Run(Hud + "ActionPause", Pause + "ActionTitle", "wait 3", "show");
		Assert.Contains("WorldSelect Screen(Clone)", shown);
		Assert.Contains("Main Camera: WorldSelect", shown);
	}

	[Fact]
	public void PowerUpsEachUseOneItem()
	{
		Open(5);
		Play.Give(TileId.StopTime, 1);
		Play.Give(TileId.Score2x, 1);
		Play.Give(TileId.Dynamite, 1);
		Play.Give(TileId.FreeFloat, 1);
		TileOniDemon demon = Find<TileOniDemon>();
		string time = Play.Label("lbTime");

		// freeze: the demon and the clock stand for a while
		Play.Run(Hud + "ActionStopTime");
		IntVector2 frozenAt = demon.tileGridPosition;
		Play.Run("wait 2");
		Assert.True(demon.IsFrozen);
		Assert.Equal(frozenAt, demon.tileGridPosition);
		Assert.Equal(time, Play.Label("lbTime"));
		Assert.Equal(0, Play.Count(TileId.StopTime));
		Play.Run("wait 4");
		Assert.False(demon.IsFrozen);

		// Score2x: the first diamond is worth 20
		Play.Run(Hud + "ActionScore2x", "key right 0.6", "wait 0.3");
		Assert.Equal("20", Play.Label("lbScore"));
		Assert.Equal(0, Play.Count(TileId.Score2x));

		// Dynamite: the dirt around the player (4,6) goes, the outer wall stays
		string shown = Play.Run(Hud + "ActionDynamite", "show");
		Assert.Contains("  6: Wall Empty Empty Empty Empty Empty Dirt Dirt Empty Wall", shown);
		Assert.Contains("  5: Wall Dirt Dirt Empty Empty Empty Dirt Dirt Dirt Wall", shown);
		Assert.Contains("  7: Wall Wall Wall Wall Wall Wall Wall Wall Wall Wall", shown);
		Assert.Equal(0, Play.Count(TileId.Dynamite));

		// FreeFloat: its own screen over the level, back returns to play
		shown = Play.Run(Hud + "ActionFreeFloat", "wait 1", "show");
		Assert.Contains("Freefloat Screen(Clone)", shown);
		Assert.DoesNotContain("HUD Screen(Clone)", shown);
		Assert.Contains("Main Camera: FreeFloat", shown);
		Assert.Equal(UIController.State.InFreefloat, State);
		shown = Play.Run("key escape", "wait 1", "show");
		Assert.Contains("HUD Screen(Clone)", shown);
		Assert.Contains("Main Camera: Player", shown);
		Assert.Equal(UIController.State.InGame, State);
		Assert.Equal(0, Play.Count(TileId.FreeFloat));
	}

	[Fact]
	public void TutorialsShowAndGo()
	{
		ToLevelSelect("BoulderMountain_L0_stars", 0);
		Play.Run("tap \"Level 1\" OnClick", "wait 3", "tap \"LevelIntro Overlay(Clone)\" ActionStart");
		string shown = Play.Run("show");
		Assert.Contains("lbText [UILabel] text=\"走进泥土就能挖开它，把巨石推到空地上。\"", shown);
		Assert.Contains("Tutorial Overlay Diamonds(Clone)", shown);
		// the popup holds the clock until closed
		Play.Run("wait 1");
		Assert.Equal("120", Play.Label("lbTime"));
		shown = Play.Run("tap \"Tutorial Move(Clone)\" ActionClose", "show");
		Assert.DoesNotContain("Tutorial Move(Clone)", shown);
		Assert.Equal("收集足够的钻石打开出口", Play.Label("lbText"));
		// the exit opening moves the overlay on; the level's end takes it away
		Play.Run(Win1[0], Win1[1], Win1[2], Win1[3], Win1[4], Win1[5], Win1[6], Win1[7], Win1[8]);
		Assert.Equal("出口已打开，快去出口！", Play.Label("lbText"));
		Play.Run(Win1[9], Win1[10], Win1[11]);
		Assert.False(Play.Active("Tutorial Overlay Diamonds(Clone)"));

		// the first cave's second level: the move tutorial
		Play.Run("tap \"Results Screen(Clone)\" ActionNextLevel", "wait 3", "tap \"Level 2\" OnClick", "wait 3",
			"tap \"LevelIntro Overlay(Clone)\" ActionStart");
		Assert.Equal("按住方向键移动矿工，挖开泥土前进。", Play.Label("lbText"));
	}

	[Fact]
	public void BackClosesTheMoveTutorialWithoutPausing()
	{
		Open(2);
		Assert.False(Play.Active("Tutorial Move(Clone)"));
		Assert.False(Play.Active("Pause Screen(Clone)"));
		Assert.Equal(UIController.State.InGame, State);
	}

	[Fact]
	public void RestartPutsTheOverlayBackAtItsFirstStep()
	{
		Open(1);
		Play.Run(Win1[0], Win1[1], Win1[2], Win1[3], Win1[4], Win1[5], Win1[6], Win1[7], Win1[8]);
		Play.Run(Hud + "ActionPause", Pause + "ActionRestart", "wait 1", "tap \"LevelIntro Overlay(Clone)\" ActionStart", "key escape");
		Assert.Equal("收集足够的钻石打开出口", Play.Label("lbText"));
	}

	[Fact]
	public void CameraFollowsInsideTheLevelShakesAndPansBack()
	{
		Open(1);
		Play.Give(TileId.Dynamite, 1);
		// at the left edge the camera stops short of the player; in the middle it is over the player
		float left = Camera.position.x;
		Assert.True(left > 1.5f);
		Play.Run("key right 0.4", "key up 0.2", "key right 0.4", "wait 2");
		Assert.Equal(5f, Camera.position.x, 1);
		// at the right edge it stops as far inside (the bounds run from -0.5 to 9.5)
		Play.Run("key right 0.6", "wait 2");
		Assert.IsType<TilePlayer>(At(8, 6));
		Assert.Equal(9f - left, Camera.position.x, 1);

		Quaternion still = Camera.rotation;
		Play.Run(Hud + "ActionDynamite");
		Assert.NotEqual(still, Camera.rotation);
		Play.Run("wait 0.5");
		Assert.Equal(still, Camera.rotation);

		string shown = Play.Run(Hud + "ActionPause", Pause + "ActionLevelSelect", "wait 3", "show");
		Assert.Contains("Main Camera: LevelSelect", shown);
	}
}
