using UnityEngine;

/// <summary>
/// The world select screen: one WorldPanel per cave that is not DEVONLY, named after the cave. A
/// world bought in WorldInfo (WorldInfo.isBuyScreen) leads to the WorldUnlocked splash. The scroll
/// position is kept in the "WorldSelectOffset" pref.
/// </summary>
public sealed class ScreenWorldSelect : ScreenBase
{
	public UIGrid Grid;
	public UIScrollBar ScrollCtrl;

	private GameObject _prefab;

	private bool bLockInput;

	void Start()
	{
		_prefab = Resources.Load("UI/Prefabs/World Container", typeof(GameObject)) as GameObject;

		WorldsInfo worlds = WorldsInfo.Load();
		bool bLastLocked = false;

		for (int i = 0; i < worlds.caves.Length; ++i)
		{
			CaveInfo info = worlds.caves[i];
			if (CaveInfo.IsDevOnly(info.type))
			{
				continue;
			}

			bool bLocked = worlds.IsLocked(info.name);
			// Only paid worlds can be unpurchased; the others count as purchased.
			bool bPurchased = !CaveInfo.IsPaidUnlock(info.type) || WorldsInfo.IsPurchased(info.name);

			LevelFlow flow = LevelFlow.Load(info.name);
			int starsWon = flow.GetTotalStars();

			GameObject goPanel = NGUITools.AddChild(Grid.gameObject, _prefab);
			goPanel.name = info.name;

			WorldPanel panel = goPanel.GetComponent<WorldPanel>();
			panel.SetParent(this);
			// lastLocked: the world before this one is still locked too.
			panel.SetWorld(info, bLocked, bLastLocked, bPurchased, starsWon, flow.GetNumLevels() * 3);

			bLastLocked = bLocked;
		}

		Grid.Reposition();
		ScrollCtrl.value = PlayerPrefs.GetFloat("WorldSelectOffset");

		// Coming from the title screen
		if (scVars.bFadeInOnWorldSelect)
		{
			scVars.bFadeInOnWorldSelect = false;
			UIController.GetInstance().FadeFromBlack();
		}

		InputCtrl.backPressedEvent += ActionBack;
	}

	void Update()
	{
		// WorldInfo bought a world: show the splash.
		if (WorldInfo.isBuyScreen)
		{
			WorldInfo.isBuyScreen = false;
			CleanupAndMoveForward("worldUnlocked");
		}
	}

	public void ActionWorldSelect(string caveName, string world)
	{
		if (!bLockInput)
		{
			GetController().SetCave(caveName, world);
			UIController.GetInstance().SwitchBackgroundForWorld(world);

			// Anything UIController does not know from world select opens the level select.
			CleanupAndMoveForward(string.Empty);
		}
	}

	public void ActionBack()
	{
		if (!bLockInput)
		{
			bLockInput = true;
			PlayerPrefs.SetFloat("WorldSelectOffset", ScrollCtrl.value);
			InputCtrl.backPressedEvent -= ActionBack;
			MoveBackward();
		}
	}

	#region UIActions

	public void ActionOptions()
	{
		CleanupAndMoveForward("options");
	}

	public void ActionCharacter()
	{
		CleanupAndMoveForward("character");
	}

	public void ActionDailyQuest()
	{
		CleanupAndMoveForward("dailyQuest");
	}

	public void ActionGacha()
	{
		CleanupAndMoveForward("gacha");
	}

	public void ActionStore()
	{
		CleanupAndMoveForward("store");
	}

	public void ActionStaminaStore()
	{
		CleanupAndMoveForward("stamina");
	}

	public void ActionStats()
	{
		CleanupAndMoveForward("stats");
	}

	public void ActionVideo()
	{
		CleanupAndMoveForward("video");
	}

	public void ActionSpinner()
	{
		CleanupAndMoveForward("spinner");
	}

	#endregion

	private void CleanupAndMoveForward(string whereTo)
	{
		if (!bLockInput)
		{
			bLockInput = true;
			PlayerPrefs.SetFloat("WorldSelectOffset", ScrollCtrl.value);
			InputCtrl.backPressedEvent -= ActionBack;
			MoveForward(whereTo);
		}
	}

	void OnDestroy()
	{
		InputCtrl.backPressedEvent -= ActionBack;
	}
}
