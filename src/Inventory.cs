using System;
using UnityEngine;

/// <summary>
/// Item counts, one encoded pref per TileId ("Inv_" + name). The "_Premium" and "_Stamina" prefs
/// are kept beside it by their callers and are not touched here.
/// </summary>
public class Inventory : MonoBehaviour
{
	private scCrypt _crypt = new scCrypt();

	public void AddItem(TileId id, int amount)
	{
		SetItemCount(id, GetItemCount(id) + amount);
	}

	public void ConsumeItem(TileId id, int amount)
	{
		SetItemCount(id, GetItemCount(id) - amount);
	}

	public int GetItemCount(TileId id)
	{
		return int.Parse(_crypt.LoadFromPrefs(GetKey(id), "0"));
	}

	public void ResetAll()
	{
		foreach (TileId id in Enum.GetValues(typeof(TileId)))
		{
			SetItemCount(id, 0);
		}
		PlayerPrefs.Save();
	}

	void SetItemCount(TileId id, int count)
	{
		_crypt.SaveToPrefs(GetKey(id), count.ToString());
	}

	static string GetKey(TileId id)
	{
		return "Inv_" + id.ToString();
	}
}
