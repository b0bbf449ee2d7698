using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the tile prefabs of a world (Resources/&lt;world&gt;/Tiles/&lt;TileId&gt;, else the DE_Default one)
/// and its decorations.
/// </summary>
public static class TileTypes
{
	public const string DefaultWorld = "DE_Default";

	// Loading here is synchronous, so this stays false.
	public static bool asyncLoadInProgress = false;

	private static string _world = DefaultWorld;
	private static Dictionary<TileId, GameObject> _tilePrefabs = new Dictionary<TileId, GameObject>();
	private static GameObject _backdropPrefab;

	public static void LoadCommonTileAssets(string world, LevelFlow flow)
	{
		_world = world;
		_tilePrefabs.Clear();

		// A magic wall turns each falling tile into the other, so both are always needed.
		LoadTile(TileId.Boulder);
		LoadTile(TileId.Diamond_Blue);

		for (int i = 0; i < flow.GetNumLevels(); i++)
		{
			string[] rows = flow.levels[i].rows;
			for (int y = 0; y < rows.Length; y++)
			{
				for (int x = 0; x < rows[y].Length; x++)
				{
					TileId id = LevelFlow.GetTileForChar(rows[y][x]);
					if (id != TileId.Empty && !_tilePrefabs.ContainsKey(id))
					{
						LoadTile(id);
					}
				}
			}
		}
	}

	public static void LoadTileDecorationAssets()
	{
		_backdropPrefab = LoadForWorld("Decorations/Backdrop");
	}

	public static void UnloadAllTileAssets()
	{
		_tilePrefabs.Clear();
	}

	public static void UnloadAllDecorationAssets()
	{
		_backdropPrefab = null;
	}

	public static GameObject GetTilePrefab(TileId id)
	{
		if (!_tilePrefabs.ContainsKey(id))
		{
			LoadTile(id);
		}
		return _tilePrefabs[id];
	}

	public static GameObject GetBackdropPrefab()
	{
		return _backdropPrefab;
	}

	private static void LoadTile(TileId id)
	{
		_tilePrefabs[id] = LoadForWorld("Tiles/" + id.ToString());
	}

	private static GameObject LoadForWorld(string path)
	{
		GameObject prefab = Resources.Load(_world + "/" + path, typeof(GameObject)) as GameObject;
		if (prefab == null)
		{
			prefab = Resources.Load(DefaultWorld + "/" + path, typeof(GameObject)) as GameObject;
		}
		return prefab;
	}
}
