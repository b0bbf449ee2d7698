using UnityEngine;

/// <summary>
/// A cave's levels (Resources/Game/LevelFlow/&lt;cave&gt;.txt). Stars and best scores are kept in
/// PlayerPrefs per cave and level, so every Load sees the progress.
/// </summary>
[System.Serializable]
public class LevelFlow
{
	[System.Serializable]
	public class LevelInfo
	{
		// One character a cell, top row first:
		// W wall  . dirt  _ empty  O boulder  * diamond  P player  E exit  M magic wall  ~ miasma  D oni demon  C chest
		public string[] rows;
		public int timeLimit;			// seconds
		public int diamondsNeeded;
		public int[] starScores;		// score for one, two and three stars
		public string tutorial;			// popup page shown when play starts
		public string tutorialOverlay;	// UI/Prefabs/<name> with a TutorialOverlay
	}

	public string name;
	public string[] previewImages;
	public string previewText;
	public LevelInfo[] levels;

	public static LevelFlow Load(string caveName)
	{
		return ResourceManager.DeserializeFromTextFile<LevelFlow>("Game/LevelFlow/" + caveName + ".txt");
	}

	public int GetNumLevels()
	{
		return levels.Length;
	}

	public int GetNumStars(int levelIndex)
	{
		if (levelIndex < 0 || levelIndex >= levels.Length)
		{
			return 0;
		}
		return PlayerPrefs.GetInt(name + "_L" + levelIndex + "_stars");
	}

	public int GetBestScore(int levelIndex)
	{
		return PlayerPrefs.GetInt(name + "_L" + levelIndex + "_score");
	}

	public int GetTotalStars()
	{
		int total = 0;
		for (int i = 0; i < levels.Length; i++)
		{
			total += GetNumStars(i);
		}
		return total;
	}

	public int GetTotalScore()
	{
		int total = 0;
		for (int i = 0; i < levels.Length; i++)
		{
			total += GetBestScore(i);
		}
		return total;
	}

	/// <summary>
	/// Keeps the better of the saved and the new stars and score.
	/// </summary>
	public void SaveProgress(int levelIndex, int stars, int score)
	{
		if (stars > GetNumStars(levelIndex))
		{
			PlayerPrefs.SetInt(name + "_L" + levelIndex + "_stars", stars);
		}
		if (score > GetBestScore(levelIndex))
		{
			PlayerPrefs.SetInt(name + "_L" + levelIndex + "_score", score);
		}
		PlayerPrefs.Save();
	}

	public static TileId GetTileForChar(char c)
	{
		switch (c)
		{
		case 'W': return TileId.Wall;
		case '.': return TileId.Dirt;
		case 'O': return TileId.Boulder;
		case '*': return TileId.Diamond_Blue;
		case 'P': return TileId.Player;
		case 'E': return TileId.Exit;
		case 'M': return TileId.MagicWall;
		case '~': return TileId.Miasma;
		case 'D': return TileId.OniDemon;
		case 'C': return TileId.Token;
		}
		return TileId.Empty;
	}
}
