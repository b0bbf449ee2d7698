/// <summary>
/// Sides a tile variant joins to (u=1, r=2, d=4, l=8). Every tile here is the all-sides variant.
/// </summary>
[System.Flags]
public enum TileDirection
{
	_urdl = 15
}
