/*
 * Keeps a saved queue of achievement names in PlayerPrefs and reports them. CompleteWorld and
 * UnlockCharacter build a name, add it to the comma-separated list stored under "Achievements" and
 * then report it. ProcessQueue reports every name still in that list, and ReportSucceeded removes
 * a name and shows the banner. RecheckAll rebuilds the queue from saved character and cave
 * progress, and the "LeaderAuth" key separately records a player id.
 */
using UnityEngine;

// Ish device agnostic !
public sealed class Achievements
{	
	public Achievements()
	{
	}
	
	public static void RegisterCallbacks()
	{
	}
	
	public static void UnregisterCallback()
	{
	}

	/// <summary>
	/// On a successful report the name leaves the queue, so a later ProcessQueue will not send it
	/// again. The banner is shown after the removal.
	/// </summary>
	static void ReportSucceeded(string achievement, bool newlyUnlocked) 
	{
		bool reportingOn = true;
		if (reportingOn)
		{
			DequeueAchievement(achievement);
			ShowBanner();
		}
	}
	
	static void ReportFailed(string achievement, string error) 
	{
	}
	
	/// <summary>
	/// Appends a name to the saved list and writes PlayerPrefs at once, so the name survives a
	/// restart. Nothing is added when the name already appears in the stored text, so repeated
	/// unlocks keep one entry. For example, starting from "", adding a and then b gives "a,b".
	/// </summary>
	static void QueueAchievement(string achievement)
	{
		
		string all_queued = PlayerPrefs.GetString("Achievements");
		if (!all_queued.Contains(achievement))
		{
			// comma seperated list of achievements to report
			if (all_queued.Length > 0)
				all_queued += ",";
			all_queued +=achievement;
			PlayerPrefs.SetString("Achievements", all_queued);
			PlayerPrefs.Save();
		}
	}
	
	static void DequeueAchievement(string achievement)
	{
		string all_queued = PlayerPrefs.GetString("Achievements");
		if (all_queued.Contains(achievement))
		{
			// Removing "id," first takes a leading or middle entry together with its comma. The
			// second Replace then catches a last entry, which has no comma, and the comma left before
			// it is trimmed. For example, removing b from "a,b,c" gives "a,c", and c gives "a,b".
			all_queued = all_queued.Replace(achievement + ",", string.Empty);
			all_queued = all_queued.Replace(achievement, string.Empty).TrimEnd(',');
			PlayerPrefs.SetString("Achievements", all_queued);
			PlayerPrefs.Save();
		}
	}
	
	public static void ProcessQueue()
	{
		// Entries are not removed here. They stay queued until ReportSucceeded takes them out, so
		// every call reports all pending names again.
		string all_queued = PlayerPrefs.GetString("Achievements");
		char[] delimiters = { ',' };
		// RemoveEmptyEntries drops empty pieces, so an empty or missing list reports nothing, and
		// "a,,b" reports only a and b.
		string[] achievement_ids = all_queued.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < achievement_ids.Length; i++)
		{
			ReportAchievement(achievement_ids[i]);
		}
	}

	/// <summary>
	/// The name is "Complete" plus the world's name, so a world named Boo gives "CompleteBoo".
	/// Queueing before reporting keeps the name saved even if the report never succeeds.
	/// </summary>
	public static void CompleteWorld (LevelFlow world)
	{
		string achievement_id = "Complete" + world.name;
		QueueAchievement(achievement_id);
		ReportAchievement(achievement_id);
	}
	
	/// <summary>
	/// Follows the same pattern with "Unlock" as the prefix, so a character "charJade" gives
	/// "UnlockcharJade".
	/// </summary>
	public static void UnlockCharacter(string character)
	{
		string achievement_id = "Unlock" + character;
		QueueAchievement(achievement_id);
		ReportAchievement(achievement_id);
	}
	
	public static void ReportAchievement (string achievement)
	{
	}
	
	public static void ShowBanner()
	{
	}


	public static void ResetAll()
	{
	}

    /// <summary>
    /// Walks saved progress and calls UnlockCharacter and CompleteWorld for everything already
    /// earned. Because queueing skips names already present, running it again adds no entries, but
    /// it does report each earned name again.
    /// </summary>
    public static void RecheckAll()
    {
        // Character Unlocks
        Character character_list = CharacterManager.GetInstance().CharacterList;
        for (int i = 0; i < character_list.characters.Length; i++)
        {
            Character.CharacterInfo current_info = character_list.characters[i];
            // Characters without reward info from GachaManager are skipped. Of the
            // IsRewardUnlocked call only its result is used, and its out values are ignored.
            MysteryBox.CharmInfo charm_info = GachaManager.GetInstance().GetInfoForReward(current_info.ID);
            if (charm_info != null)
            {
                string reward_id;
                int section;
                int percent;
                if (GachaManager.GetInstance().IsRewardUnlocked(current_info.ID, out reward_id, out section, out percent))
                {
                    Achievements.UnlockCharacter(current_info.ID);
                }
            }
        }

        // Cavern Completion
        WorldsInfo worlds = WorldsInfo.Load();
        for (int i = 0; i < worlds.caves.Length; i++)
        {
            CaveInfo info = worlds.caves[i];
            LevelFlow world = LevelFlow.Load(info.name);
            // The star count of the world's last level decides completion. A world with 5 levels
            // checks index 4, and any star there marks the world complete.
            int boss_level_stars = world.GetNumStars(world.GetNumLevels() - 1);
            if (boss_level_stars > 0)
            {
                Achievements.CompleteWorld(world);
            }
        }
    }

    public static bool IsPlayerAuthSaved()
    {
        // PlayerPrefs.GetString returns "" for a missing key, so this is false until
        // SavePlayerAuth stores a non-empty id.
        return PlayerPrefs.GetString("LeaderAuth") != string.Empty;
    }

    public static void SavePlayerAuth(string id)
    {
        PlayerPrefs.SetString("LeaderAuth", id);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// Maps an internal achievement name to a platform constant by exact, case-sensitive match.
    /// Names not listed come back unchanged.
    /// </summary>
    static string GetAchievementId(string achievement)
    {
        if (achievement == "CompleteTutorial")
        {
            return "ACHIEVEMENT_ID_COMPLETE_TUTORIAL";
        }
        if (achievement == "CompleteBoulderMountain")
        {
            return "ACHIEVEMENT_ID_COMPLETE_BOULDER_MOUNTAIN";
        }
        if (achievement == "CompleteJapaneseGarden")
        {
            return "ACHIEVEMENT_ID_COMPLETE_JAPANESE_GARDEN";
        }
        if (achievement == "CompleteBigStoneDragon")
        {
            return "ACHIEVEMENT_ID_COMPLETE_BIG_STONE_DRAGON";
        }
        if (achievement == "CompleteMineAllMine")
        {
            return "ACHIEVEMENT_ID_COMPLETE_MINE_ALL_MINE";
        }
        if (achievement == "CompleteOniDemons")
        {
            return "ACHIEVEMENT_ID_COMPLETE_ONI_DEMONS";
        }
        if (achievement == "Complete8bit")
        {
            return "ACHIEVEMENT_ID_COMPLETE_8BIT";
        }
        if (achievement == "CompleteBoulderDash")
        {
            return "ACHIEVEMENT_ID_COMPLETE_BOULDER_DASH";
        }
        if (achievement == "CompleteCritterCreek")
        {
            return "ACHIEVEMENT_ID_COMPLETE_CRITTER_CREEK";
        }
        if (achievement == "CompleteHalloween")
        {
            return "ACHIEVEMENT_ID_COMPLETE_HALLOWEEN";
        }
        if (achievement == "CompleteBoo")
        {
            return "ACHIEVEMENT_ID_COMPLETE_BOO";
        }
        if (achievement == "CompleteShadesOfGray")
        {
            return "ACHIEVEMENT_ID_COMPLETE_SHADES_OF_GRAY";
        }
        if (achievement == "CompleteLiepasWorld")
        {
            return "ACHIEVEMENT_ID_COMPLETE_WORLD_13";
        }
        if (achievement == "UnlockcharCrystal")
        {
            return "ACHIEVEMENT_ID_UNLOCK_CRYSTAL";
        }
        if (achievement == "UnlockcharNinjaRockford")
        {
            return "ACHIEVEMENT_ID_UNLOCK_NINJA_ROCKFORD";
        }
        if (achievement == "UnlockcharNinjaCrystal")
        {
            return "ACHIEVEMENT_ID_UNLOCK_NINJA_CRYSTAL";
        }
        if (achievement == "UnlockcharClassicRockford")
        {
            return "ACHIEVEMENT_ID_UNLOCK_CLASSIC_ROCKFORD";
        }
        if (achievement == "UnlockcharJetpack")
        {
            return "ACHIEVEMENT_ID_UNLOCK_JETPACK";
        }
        if (achievement == "UnlockcharJade")
        {
            return "ACHIEVEMENT_ID_UNLOCK_JADE";
        }
        if (achievement == "UnlockcharRobot")
        {
            return "ACHIEVEMENT_ID_UNLOCK_ROBOT";
        }
        if (achievement == "UnlockcharSpriteRockford")
        {
            return "ACHIEVEMENT_ID_UNLOCK_SPRITE_ROCKFORD";
        }
        return achievement;
    }
}
