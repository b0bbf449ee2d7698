using UnityEngine;

[System.Serializable] // have to flag so unity can edit
public sealed class CaveInfo
{
	[System.FlagsAttribute]
	public enum CaveAttribute : uint
	{
		NONE 			= 0,
		PAYUNLOCK		= 0x01,
		CHARMUNLOCK	    = 0x02,
		STARUNLOCK      = 0x04,
		DEVONLY			= 0x20
	};

	public string name;				// level scene name
	public string displayName;
	
	public string preview;			// preview image for world screen
	
	public string world;			// which world this is in
	public int starsRequired;		// required stars to unlock
	public int starsReqPremium;
	public string infoText;			// text to display at bottom of screen
	public string charImage;
	
	public int type;				// 0为晶钻解锁关卡，1为关卡宝箱解锁，2为星星解锁关卡关卡
    public bool Save(string file)
	{
		return ResourceManager.SerializeToTextFile(file + ".txt", this);
	}
	
	public static CaveInfo Load(string file)
	{
		CaveInfo info = ResourceManager.DeserializeFromTextFile<CaveInfo>(file + ".txt");
		return info;
	}
	
	public static bool IsUnlockedByDefault( int attr )
	{
		return false;
	}
	
	public static bool IsPaidUnlock( int attr )
	{
		return ( 0 != ( attr & (int)CaveAttribute.PAYUNLOCK ) );
	}
	
	public static bool IsCharmUnlock( int attr )
	{
		return ( 0 != ( attr & (int)CaveAttribute.CHARMUNLOCK ) );
	}
	
	public static bool IsStarUnlock( int attr )
	{
		return ( 0 != ( attr & (int)CaveAttribute.STARUNLOCK) );
	}
	
	public static bool IsDevOnly( int attr )
	{
		return ( 0 != ( attr & (int)CaveAttribute.DEVONLY ) );
	}
	
	public int GetStarsRequired(){
		return starsRequired;
	}
}
