using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mystery box: a chest waiting opens for one charm of a collection not yet complete. The
/// charm that completes a collection gives its reward: a character, a bundle or a cave.
/// </summary>
public sealed class ScreenGacha : ScreenBase
{
	public GameObject Box;
	public UILabel lbChests;
	public GameObject goCharm;
	public UISprite spCharm;
	public UILabel lbCharmCount;

	void Start()
	{
		ShowChests();
		// Removed in OnDestroy.
		InputCtrl.backPressedEvent += ActionContinue;
	}

	void ShowChests()
	{
		lbChests.text = GachaManager.GetInstance().TotalTokens().ToString();
	}

	public void ActionOpen()
	{
		GachaManager gacha = GachaManager.GetInstance();
		List<MysteryBox.CharmInfo> charms = new List<MysteryBox.CharmInfo>();
		foreach (MysteryBox.CharmInfo charm in gacha.GetCharms())
		{
			if (gacha.GetCharmsCollected(charm.ID) < charm.totalAvailable)
			{
				charms.Add(charm);
			}
		}
		if (gacha.TotalTokens() == 0 || charms.Count == 0)
		{
			SoundManager.PlaySfx("UI/SFX/Locked");
			return;
		}

		Inventory inventory = GameObject.Find("/Inventory").GetComponent<Inventory>();
		for (int i = 0; i < GachaManager.Tokens.Length; i++)
		{
			if (inventory.GetItemCount(GachaManager.Tokens[i]) > 0)
			{
				inventory.ConsumeItem(GachaManager.Tokens[i], 1);
				break;
			}
		}

		MysteryBox.CharmInfo drawn = charms[Random.Range(0, charms.Count)];
		int collected = gacha.GetCharmsCollected(drawn.ID) + 1;
		PlayerPrefs.SetInt(drawn.ID + ".collected", collected);

		goCharm.SetActive(true);
		spCharm.spriteName = drawn.iconname;
		lbCharmCount.text = collected + "/" + drawn.totalAvailable;

		// the charm that completes a collection gives its reward
		bool completed = collected == drawn.totalAvailable;
		string charmName = Localization.Get(drawn.ID);
		if (completed && 0 != (drawn.type & MysteryBox.BoxAttribute.UNLOCKSKIN))
		{
			UIController.GetInstance().LoadUnlockCharacter(drawn.reward, charmName);
			CharacterManager.GetInstance().NewCharacterAvailable = true;
		}
		else if (completed && 0 != (drawn.type & MysteryBox.BoxAttribute.UNLOCKBUNDLE))
		{
			BundlesInfo.Load().RewardBundle(drawn.reward);
			UIController.GetInstance().LoadUnlockBundle(drawn.reward, charmName);
		}
		else if (completed && 0 != (drawn.type & MysteryBox.BoxAttribute.UNLOCKCAVE))
		{
			WorldsInfo.Unlock(drawn.reward);
		}
		ShowChests();
		UIRoot.Broadcast("OnUpdateInventory");
	}

	// the box's animation events (MysteryBoxAnimReceiver): it lands, and it leaves once opened
	void OnBoxOnStage()
	{
		SoundManager.PlaySfx("DE_Default/SFX/BDAud_Chest");
	}

	void OnBoxExited()
	{
		Box.SetActive(GachaManager.GetInstance().TotalTokens() > 0);
	}

	// after a level on to the results, from the menus back where it was opened
	public void ActionContinue()
	{
		MoveForward("continue");
	}

	public void ActionStats()
	{
		MoveForward("stats");
	}

	public void ActionPrizes()
	{
		MoveForward("prizes");
	}

	public void ActionStore()
	{
		MoveForward("store");
	}

	public void ActionVideo()
	{
		MoveForward("video");
	}

	void OnDestroy()
	{
		InputCtrl.backPressedEvent -= ActionContinue;
	}
}
