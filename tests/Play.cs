using System.IO;
using System.Reflection;

using UnityEngine;
using Xunit;

/// <summary>
/// Drives the game as a user does: the host's scene, then the host's typed commands.
/// </summary>
public static class Play
{
	// a fresh engine and the host's scene, run to the title screen; the game's statics outlive
	// Engine.Reset, so they go back to what a fresh start has
	public static void Boot()
	{
		Engine.Reset();
		UIController.isFirstVip = true;
		UIController.isCoin = UIController.isSuperGift = UIController.isTipsPanel = UIController.isVipShow = UIController.isGuoGuan = false;
		foreach(FieldInfo f in typeof(scVars).GetFields())
			if(f.FieldType == typeof(bool))
				f.SetValue(null, false);
		WorldInfo.isBuyScreen = LevelPanel.isLoseBlood = ShowEveryDayGift.isEveryDayClick = PayScript.isClosePayPanel = false;
		Continue._isShowClose = Continue._isShow = Continue.LoadingScreen = false;
		ScreenHUD.isGold = ScreenHUD.isSecondShop = ScreenHUD.isHUDShow = ScreenHUD.isHUDShow_1 = false;
		ScreenResults.isFourClick = ScreenResults.isTeachStep = StorePanel.getVip = false;
		Billing.Store.paid = false;
		OfferWall.Offers.completed.Clear();
		Scene.Build();
		for(int i = 0; i < Program.StartFrames; i++)
			Engine.Step(Commands.FrameTime);
	}

	// from the title: the splash tapped away, the daily gift taken
	public static void ToWorldSelect()
	{
		Run("wait 2", "tap Advert OnUserClick", "wait 2", "tap UIController CloseEveryDay", "wait 1");
	}

	// from level select: the level, its intro tapped away, its tutorial popup closed by back
	public static void StartLevel(int level)
	{
		Run("tap \"Level " + level + "\" OnClick", "wait 3", "tap \"LevelIntro Overlay(Clone)\" ActionStart", "key escape");
	}

	// runs the commands, one a line, and returns what they printed
	public static string Run(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach(string line in lines)
			Commands.Run(line, output);
		return output.ToString();
	}

	public static bool Active(string name)
	{
		return GameObject.Find(name) != null;
	}

	public static string Label(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	public static void Give(TileId id, int count)
	{
		GameObject.Find("/Inventory").GetComponent<Inventory>().AddItem(id, count);
	}

	public static int Count(TileId id)
	{
		return GameObject.Find("/Inventory").GetComponent<Inventory>().GetItemCount(id);
	}

	public static void NoExceptions()
	{
		Assert.DoesNotContain(Engine.log, delegate(string line) { return line.Contains("Exception"); });
	}
}
