using UnityEngine;

/// <summary>
/// Which cave, world and level is played, and the level's lifetime around GameController. Sits on
/// the UI controller's object.
/// </summary>
public class Controller : MonoBehaviour
{
	private static Controller _instance;

	private string _cave;
	private string _world = TileTypes.DefaultWorld;
	private int _level;
	private LevelFlow _levelFlow;
	private bool _timePaused;

	public static Controller GetInstance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
	}

	void Start()
	{
		if (_cave == null)
		{
			CaveInfo first = WorldsInfo.Load().caves[0];
			SetCave(first.name, first.world);
		}
	}

	public GameController GetGameController()
	{
		return GameController.GetInstance();
	}

	public void SetCave(string cave, string world)
	{
		_cave = cave;
		_world = world;
		_levelFlow = LevelFlow.Load(cave);
	}

	public string GetCave()
	{
		return _cave;
	}

	public string GetWorld()
	{
		return _world;
	}

	public LevelFlow GetLevelFlow()
	{
		return _levelFlow;
	}

	public int GetLevel()
	{
		return _level;
	}

	public void SetLevel(int level)
	{
		_level = level;
	}

	public bool IsLastLevel()
	{
		return _level == _levelFlow.GetNumLevels() - 1;
	}

	public string GetLevelTutorial()
	{
		string tutorial = _levelFlow.levels[_level].tutorial;
		return tutorial == null ? string.Empty : tutorial;
	}

	public string GetLevelTutorialOverlay()
	{
		string overlay = _levelFlow.levels[_level].tutorialOverlay;
		return overlay == null ? string.Empty : overlay;
	}

	public int StarsCollected {
		get {
			int stars = 0;
			CaveInfo[] caves = WorldsInfo.Load().caves;
			for (int i = 0; i < caves.Length; i++)
			{
				stars += LevelFlow.Load(caves[i].name).GetTotalStars();
			}
			return stars;
		}
	}

	public int StarsAvailable {
		get {
			int stars = 0;
			CaveInfo[] caves = WorldsInfo.Load().caves;
			for (int i = 0; i < caves.Length; i++)
			{
				stars += LevelFlow.Load(caves[i].name).GetNumLevels() * 3;
			}
			return stars;
		}
	}

	public void LoadCurrentLevel()
	{
		GetGameController().InitLevel(_levelFlow.levels[_level], _levelFlow, _level);
		GetGameController().enabled = false;
	}

	/// <summary>
	/// Builds the level again and starts it behind the intro overlay, whose dismissal resumes time.
	/// </summary>
	public void RestartLevel()
	{
		LoadCurrentLevel();
		GetGameController().ReadyToStart();
		GetGameController().enabled = true;
		UIController.GetInstance().ResetTutorial();
		UIController.GetInstance().LoadIntroOverlay();
	}

	public void RespawnInLevel()
	{
		GetGameController().Respawn();
	}

	public void CreateNewBlankLevel()
	{
		LevelFlow.LevelInfo blank = new LevelFlow.LevelInfo();
		blank.rows = new string[8];
		for (int i = 0; i < blank.rows.Length; i++)
		{
			blank.rows[i] = new string('_', 10);
		}
		blank.starScores = new int[3];
		GetGameController().InitLevel(blank, _levelFlow, _level);
	}

	public void PauseTime()
	{
		_timePaused = true;
	}

	public void ResumeTime()
	{
		_timePaused = false;
	}

	public bool IsTimePaused()
	{
		return _timePaused;
	}
}
