using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The contents of one grid cell: its static tile (dirt, wall, exit, chest or empty) and the
/// dynamic tiles standing in it.
/// </summary>
public class TileSet
{
	public TileId staticTile = TileId.Empty;
	public GameObject goStatic;
	public List<TileDynamic> dynamicTiles;

	public bool HasDynamic<T>() where T : TileDynamic
	{
		if (dynamicTiles == null)
		{
			return false;
		}
		for (int i = 0; i < dynamicTiles.Count; i++)
		{
			if (dynamicTiles[i] is T)
			{
				return true;
			}
		}
		return false;
	}
}
