/// <summary>
/// The info popup UIController.LoadWorldInfo fills for a world tile.
/// </summary>
public interface IWorldInfo
{
	void SetWorld(CaveInfo info, bool locked, bool lastLocked, string charmToUnlock, int required, int collected, IWorldPanel target);
}
