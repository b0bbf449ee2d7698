/// <summary>
/// What a level tile asks of the level select screen it sits on.
/// </summary>
public interface IScreenLevelSelect
{
	void ActionLevelSelect(int level);
	void ActionStaminaStore();
}
