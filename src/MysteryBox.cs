/// <summary>
/// The charm table of the mystery box (Game/Charms.txt). Collecting totalAvailable charms of one
/// kind unlocks its reward: a cave, a character skin or a bundle.
/// </summary>
public sealed class MysteryBox
{
	[System.FlagsAttribute]
	public enum BoxAttribute
	{
		NONE			= 0,
		UNLOCKCAVE		= 0x01,
		UNLOCKSKIN		= 0x02,
		UNLOCKBUNDLE	= 0x04
	};

	public class CharmInfo
	{
		public string ID;				// charm id
		public BoxAttribute type;
		public string reward;			// cave name, character ID or bundle id
		public int totalAvailable;		// charms needed for the reward
		public string iconname;			// sprite
	}

	public CharmInfo[] charms;

	public static MysteryBox Load()
	{
		return ResourceManager.DeserializeFromTextFile<MysteryBox>("Game/Charms.txt");
	}
}
