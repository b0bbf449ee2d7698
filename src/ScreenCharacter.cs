/*
 * Builds a grid with one prefab panel per selectable character, marks those still locked behind an
 * unfinished charm collection, and highlights the current one. Start clears the new-character
 * flag, fills the grid and hooks the back button. Selecting a locked character only plays a sound;
 * otherwise it stores the character's ID, saves prefs and moves the current marker.
 */
using UnityEngine;

/// <summary>
/// The characters to play as, each with its bonus. One won by a charm stays locked, with its
/// count, until its collection is complete.
/// </summary>
public sealed class ScreenCharacter : ScreenBase
{
	public UIGrid Grid;

	GameObject[] _panels;

	void Start()
	{
		// ScreenGacha raises this flag when a charm completes a character collection, and opening
		// this screen clears it.
		CharacterManager.GetInstance().NewCharacterAvailable = false;
		PopulateCharacters();
		// Removed in OnDestroy.
		InputCtrl.backPressedEvent += ActionBack;
	}

	/// <summary>
	/// One panel a character that is not DEVONLY; _panels keeps the character list's indices.
	/// </summary>
	void PopulateCharacters()
	{
		GameObject prefab = (GameObject)Resources.Load("UI/Prefabs/Character Container", typeof(GameObject));
		Character.CharacterInfo[] characters = CharacterManager.GetInstance().CharacterList.characters;
		_panels = new GameObject[characters.Length];

		for (int i = 0; i < characters.Length; i++)
		{
			if (Character.IsDevOnly(characters[i].type))
			{
				// Skipped characters leave a null slot, which ShowCurrent checks for.
				continue;
			}
			_panels[i] = NGUITools.AddChild(Grid.gameObject, prefab);
			_panels[i].name = "Character " + i;
			Transform panel = _panels[i].transform;
			panel.Find("lbName").GetComponent<UILabel>().text = Localization.Get(characters[i].displayName);
			panel.Find("lbBonus").GetComponent<UILabel>().text = Character.BonusInfoString(characters[i]);

			int section;
			bool locked = IsLocked(characters[i], out section);
			panel.Find("goLocked").gameObject.SetActive(locked);
			if (locked)
			{
				// Shows the sections collected out of the reward's total, such as 2/5.
				panel.Find("goLocked/lbCount").GetComponent<UILabel>().text = section + "/" + GachaManager.GetInstance().GetInfoForReward(characters[i].ID).totalAvailable;
			}
		}
		ShowCurrent();
	}

	/// <summary>
	/// A character is locked only while it is a gacha reward that is not yet unlocked; any other
	/// character can always be picked.
	/// </summary>
	bool IsLocked(Character.CharacterInfo info, out int section)
	{
		string charmId;
		int percent;
		bool unlocked = GachaManager.GetInstance().IsRewardUnlocked(info.ID, out charmId, out section, out percent);
		return GachaManager.GetInstance().IsReward(info.ID) && !unlocked;
	}

	void ShowCurrent()
	{
		int current = CharacterManager.GetInstance().CurrentCharacterIndex;
		for (int i = 0; i < _panels.Length; i++)
		{
			if (_panels[i] != null)
			{
				_panels[i].transform.Find("goCurrent").gameObject.SetActive(i == current);
			}
		}
	}

	public void ActionSelect(int index)
	{
		// index is a position in the full character list, not in the grid.
		Character.CharacterInfo info = CharacterManager.GetInstance().CharacterList.characters[index];
		int section;
		if (IsLocked(info, out section))
		{
			SoundManager.PlaySfx("UI/SFX/Locked");
			return;
		}
		SoundManager.PlaySfx("UI/SFX/Select");
		CharacterManager.GetInstance().CharacterID = info.ID;
		PlayerPrefs.Save();
		ShowCurrent();
	}

	public void ActionBack()
	{
		MoveBackward();
	}

	void OnDestroy()
	{
		InputCtrl.backPressedEvent -= ActionBack;
	}
}
