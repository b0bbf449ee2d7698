/// <summary>
/// A world tile that WorldInfo updates in place after the world is bought.
/// </summary>
public interface IWorldPanel
{
	void Unlock();
}
