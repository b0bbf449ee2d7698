/// <summary>
/// Five pan targets, numbered 0 to 4 in the order listed.
/// </summary>
public enum PanTarget
{
	TitleScreen,
	WorldSelect,
	LevelSelect,
	Player,
	FreeFloat
}
