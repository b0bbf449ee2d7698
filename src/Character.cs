/*
 * Holds the character table read from and written to Game/Character.txt, with per-character
 * display, price and power fields kept as strings. BonusInfoString turns a character's power type
 * and value into a localized bonus description.
 */
using UnityEngine;

public sealed class Character
{
	[System.FlagsAttribute]
	public enum CharacterAttribute : uint
	{
		NONE 			= 0,
		DEVONLY			= 0x20
	};
	
	public class CharacterInfo
	{
		public string ID;				// character id
		public string displayName;
		public string description;
		
		public string prefab;			// model source
		public string preview;			// unloaded preview
		
		public int type;
		
		public string powerType;
		public string powerValue;
		
		public string goldPrice;
		public string gatchaCount;
		public string gatcha;
	}
	
	public CharacterInfo[] characters;
	
	public bool Save()
	{
		return ResourceManager.SerializeToTextFile( "Game/Character.txt", this );
	}
	
	public static Character Load()
	{
		Character list = ResourceManager.DeserializeFromTextFile<Character>( "Game/Character.txt" );
		return list;
	}
	
	public static bool IsDevOnly( int attr )
	{
		return ( 0 != ( attr & (uint)CharacterAttribute.DEVONLY ) );
	}
	
	/// <summary>
	/// Parses powerValue with int.Parse, so a missing or non-numeric value throws. The chest, combo
	/// and move types subtract 100, so "120" shows as 20, while clock, freeze and score2x show the
	/// number unchanged. Any other type gets the no-bonus text.
	/// </summary>
	public static string BonusInfoString( CharacterInfo info )
	{
		string s = string.Empty;
		switch (info.powerType) {
		case "chest":
			int numChest=int.Parse(info.powerValue)-100;
			s=string.Format(Localization.Get("STR_BONUS_CHEST"),numChest);
			break;
		case "clock":
			int numClock=int.Parse(info.powerValue);
			s=string.Format(Localization.Get("STR_BONUS_CLOCK"),numClock);
			break;
		case "combo":
			int numCombo=int.Parse(info.powerValue)-100;
			s=string.Format(Localization.Get("STR_BONUS_COMBO"),numCombo);
			break;
		case "freeze":
			int numFreeze=int.Parse(info.powerValue);
			s=string.Format(Localization.Get("STR_BONUS_FREEZE"),numFreeze);
			break;
		case "move":
			int numMove=int.Parse(info.powerValue)-100;
			s=string.Format(Localization.Get("STR_BONUS_MOVE"),numMove);
			break;
		case "score2x":
			int numScore2x=int.Parse(info.powerValue);
			s=string.Format(Localization.Get("STR_BONUS_SCORE2X"),numScore2x);
			break;
		default:
			s = Localization.Get("STR_BONUS_NONE");
			break;
		}
		return s;
	}
}
