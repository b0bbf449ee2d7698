/// <summary>
/// Kinds of grid tiles and of inventory items. Bundle item ids in Game/BundlesInfo.txt are these names.
/// </summary>
public enum TileId
{
	Empty,
	Dirt,
	Wall,
	Exit,
	Player,
	Boulder,
	Diamond_Blue,
	MagicWall,
	Miasma,
	OniDemon,
	Token,				// 宝箱, also a tile the player picks up
	Token_Reward,
	Token_Purchase,
	Token_Event,
	Premium,
	Stamina,
	StopTime,
	Score2x,
	Dynamite,
	FreeFloat
}
