/// <summary>
/// Persistence text file for caves that the player can play
/// </summary>
[System.Serializable]
public sealed class WorldsInfo
{
	public int version;
	public CaveInfo[] caves;
	
	public int redDiamondPoints;
	public int blueDiamondPoints;
	public int greenDiamondPoints;
	public int yellowDiamondPoints;
	
	public int maxDiamondCombo;
	
	#region Cave Booleans

	/// <summary>
	/// Static method that checks if a CaveInfo object is purchased
	/// </summary>
	/// <returns><c>true</c>, if purchased, <c>false</c> otherwise.</returns>
	/// <param name="name">Cave Name.</param>
	public static bool IsPurchased(string name)
	{
		bool purchased = false;
		string key = name + ".purchased";
		
		if(UnityEngine.PlayerPrefs.HasKey(key))
		{
			purchased = (UnityEngine.PlayerPrefs.GetInt(key) == 1);
		}
		
		return purchased;
	}
	
	public static void Purchase(string name)
	{
		string key = name + ".purchased";
		
		UnityEngine.PlayerPrefs.SetInt(key, 1);
		UnityEngine.PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Method that is called externally to check if cave is locked
	/// </summary>
	/// <returns><c>true</c>, if locked, <c>false</c> otherwise.</returns>
	/// <param name="name">CaveInfo name.</param>
	public bool IsLocked(string name)
	{
		bool locked = false;
		CaveInfo ci = GetCaveInfo(name);
		
		locked |= CaveInfo.IsCharmUnlock(ci.type);
		locked |= CaveInfo.IsStarUnlock(ci.type);
		
		if(locked)
		{
			string key = name + ".unlocked";
			
			if(UnityEngine.PlayerPrefs.HasKey(key))
				locked = UnityEngine.PlayerPrefs.GetInt(key) != 1;
		}
		
		return locked;
	}
	
	public static void Unlock(string name)
	{
		string key = name + ".unlocked";
		
		UnityEngine.PlayerPrefs.SetInt(key, 1);
		UnityEngine.PlayerPrefs.Save();
	}
	#endregion
	
	/// <summary>
	/// Returns the CaveInfo by name
	/// </summary>
	/// <returns>The cave.</returns>
	/// <param name="name">Name.</param>
	public CaveInfo GetCaveInfo(string name)
	{
		// Matches either the internal name or the display name, and the first match wins. Returns
		// null when nothing matches.
		for(int i = 0; i < caves.Length; i++)
		{
			if(name == caves[i].name || name == caves[i].displayName)
			{
				return caves[i];
			}
		}
		
		return null;
	}
	
	public string FormatCaveName(string name, int index)
	{
		CaveInfo ci = GetCaveInfo(name);
	    // The index is zero-based but shown one-based: index 0 gives "<localized name> 1".
	    return Localization.Get(ci.displayName) + " " + (index+1);		
	}
	
	public int GetTotalScore()
	{
		int totalScore = 0;
		
		for(int i = 0; i < caves.Length; i++)
		{
			// Loads every cave's LevelFlow on each call.
			LevelFlow levelFlow = LevelFlow.Load(caves[i].name);
			totalScore += levelFlow.GetTotalScore();
		}
		
		return totalScore;
	}
	
	public bool Save()
	{
		return ResourceManager.SerializeToTextFile("Game/WorldsInfo.txt", this);
	}
	
	public static WorldsInfo Load()
	{
		
		return ResourceManager.DeserializeFromTextFile<WorldsInfo>("Game/WorldsInfo.txt");
	}
}
