using UnityEngine;

/// <summary>
/// Chest tokens and charm collections. Counts of collected charms are kept in the
/// "<charm id>.collected" prefs.
/// </summary>
public class GachaManager : MonoBehaviour
{
	// the chest kinds, in the order a chest is taken from them
	public static readonly TileId[] Tokens = { TileId.Token, TileId.Token_Reward, TileId.Token_Purchase, TileId.Token_Event };

	private MysteryBox _charmList;
	private static GachaManager _instance;

	protected GachaManager() { }

	public static GachaManager GetInstance()
	{
		return _instance;
	}

	protected void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		_instance = this;
		_charmList = MysteryBox.Load();
	}

	/// <summary>
	/// Chests of every kind that are waiting to be opened.
	/// </summary>
	public int TotalTokens()
	{
		Inventory inventory = GameObject.Find("/Inventory").GetComponent<Inventory>();
		int tokens = 0;
		for (int i = 0; i < Tokens.Length; i++)
		{
			tokens += inventory.GetItemCount(Tokens[i]);
		}
		return tokens;
	}

	public MysteryBox.CharmInfo[] GetCharms()
	{
		return _charmList.charms;
	}

	/// <summary>
	/// The charm whose reward is rewardId (a cave name or a character ID), or null.
	/// </summary>
	public MysteryBox.CharmInfo GetInfoForReward(string rewardId)
	{
		for (int i = 0; i < _charmList.charms.Length; i++)
		{
			if (_charmList.charms[i].reward == rewardId)
			{
				return _charmList.charms[i];
			}
		}
		return null;
	}

	public bool IsReward(string rewardId)
	{
		return GetInfoForReward(rewardId) != null;
	}

	public int GetCharmsCollected(string charmId)
	{
		return PlayerPrefs.GetInt(charmId + ".collected");
	}

	/// <summary>
	/// True once all the charms for rewardId are collected. charmId is the charm that unlocks it,
	/// section the charms collected (at most totalAvailable) and percent the same out of 100.
	/// </summary>
	public bool IsRewardUnlocked(string rewardId, out string charmId, out int section, out int percent)
	{
		MysteryBox.CharmInfo info = GetInfoForReward(rewardId);
		if (info == null)
		{
			charmId = string.Empty;
			section = 0;
			percent = 0;
			return false;
		}

		charmId = info.ID;
		section = Mathf.Min(GetCharmsCollected(info.ID), info.totalAvailable);
		percent = section * 100 / info.totalAvailable;
		return section >= info.totalAvailable;
	}
}
