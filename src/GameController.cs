using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the level grid (it is the tiles' controller) and runs play: the clock, the tiles' steps,
/// score, power-ups, the exit, winning, dying and running out of time. Lives on the "Level..."
/// object and ticks only while enabled and time is not paused.
/// </summary>
public class GameController : MonoBehaviour
{
	public enum ControlsConfiguration
	{
		VirtualDPad,
		Slide
	}

	public float continueTime = 30.0f;		// seconds a continue gives back after running out of time
	public float stopTimeDuration = 5.0f;
	public float score2xDuration = 10.0f;
	public float comboTime = 2.0f;			// seconds between diamonds that keep a combo going
	public int dynamiteRadius = 1;

	private static GameController _instance;

	private PowerUpManager _powerUpManager = new PowerUpManager();
	private ScreenHUD _hud;

	private WorldsInfo _worlds;
	private LevelFlow _levelFlow;
	private int _level;
	private LevelFlow.LevelInfo _levelInfo;
	private TileSet[,] _grid;
	private int _width;
	private int _height;
	private TileSet _outside;
	private List<TileDynamic> _tiles = new List<TileDynamic>();
	private GameObject _goLevel;
	private TilePlayer _player;
	private IntVector2 _playerStart;
	private IntVector2 _exitPosition;

	private bool _applyGravity;
	private float _timeLeft;
	private float _stopTimeLeft;
	private float _score2xLeft;
	private float _comboTimeLeft;
	private int _combo;
	private int _score;
	private int _diamonds;
	private int _tokens;
	private bool _exitOpen;
	private bool _won;
	private int _stars;
	private int _highScore;
	private int _introStars;
	private bool _firstWin;
	private string _newWorldUnlocked;

	public static GameController GetInstance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
		_outside = new TileSet();
		_outside.staticTile = TileId.Wall;
		// ticks only once UIController.StartGame enables it
		enabled = false;
	}

	#region Properties

	public bool ApplyGravity {
		get { return _applyGravity; }
	}

	public bool StopTime {
		get { return _stopTimeLeft > 0.0f; }
	}

	public ControlsConfiguration Controls {
		get { return (ControlsConfiguration)PlayerPrefs.GetInt("Controls"); }
		set { PlayerPrefs.SetInt("Controls", (int)value); }
	}

	public PowerUpManager GetPowerUpManager()
	{
		return _powerUpManager;
	}

	#endregion

	#region Level lifetime

	public void InitLevel(LevelFlow.LevelInfo info, LevelFlow flow, int level)
	{
		DeinitLevel();
		_worlds = WorldsInfo.Load();
		_levelInfo = info;
		_levelFlow = flow;
		_level = level;
		_height = info.rows.Length;
		_width = info.rows[0].Length;
		_grid = new TileSet[_width, _height];
		_goLevel = new GameObject("Level");

		_score = 0;
		_diamonds = 0;
		_tokens = 0;
		_combo = 0;
		_exitOpen = false;
		_won = false;
		_stars = 0;
		_newWorldUnlocked = null;
		_highScore = flow.GetBestScore(level);
		_introStars = flow.GetNumStars(level);
		_firstWin = false;

		GameObject backdrop = TileTypes.GetBackdropPrefab();
		if (backdrop != null)
		{
			GameObject goBackdrop = (GameObject)Instantiate(backdrop, new Vector3((_width - 1) * 0.5f, (_height - 1) * 0.5f, 1.0f), Quaternion.identity);
			goBackdrop.transform.parent = _goLevel.transform;
		}

		bool hasPlayer = false;
		for (int y = 0; y < _height; y++)
		{
			string row = info.rows[_height - 1 - y];	// the first row is the top
			for (int x = 0; x < _width; x++)
			{
				TileSet tileSet = new TileSet();
				_grid[x, y] = tileSet;
				IntVector2 cell = new IntVector2(x, y);
				TileId id = LevelFlow.GetTileForChar(row[x]);
				switch (id)
				{
				case TileId.Empty:
					break;
				case TileId.Dirt:
				case TileId.Wall:
				case TileId.Exit:
				case TileId.Token:
					tileSet.staticTile = id;
					tileSet.goStatic = CreateTileObject(id, cell);
					if (id == TileId.Exit)
					{
						_exitPosition = cell;
					}
					break;
				case TileId.Player:
					_playerStart = cell;
					hasPlayer = true;
					break;
				default:
					InsertTile(cell, id, TileDirection._urdl);
					break;
				}
			}
		}

		if (hasPlayer)
		{
			SpawnPlayer(_playerStart);
		}
	}

	public void DeinitLevel()
	{
		_applyGravity = false;
		_stopTimeLeft = 0.0f;
		_score2xLeft = 0.0f;
		if (_goLevel != null)
		{
			// inactive at once, so nothing of it touches the next level before it is destroyed
			_goLevel.SetActive(false);
			Destroy(_goLevel);
		}
		_goLevel = null;
		_grid = null;
		_width = 0;
		_height = 0;
		_tiles.Clear();
		_player = null;
	}

	/// <summary>
	/// Starts the clock for a fresh play of the loaded level.
	/// </summary>
	public void ReadyToStart()
	{
		_timeLeft = _levelInfo.timeLimit + GetCharacterBonus("clock", 0);
		_stopTimeLeft = 0.0f;
		_score2xLeft = 0.0f;
		_comboTimeLeft = 0.0f;
		_applyGravity = true;
		SetEnemiesFrozen(false);
	}

	/// <summary>
	/// Continue after dying or running out of time, with the level as it is.
	/// </summary>
	public void Respawn()
	{
		if (_timeLeft <= 0.0f)
		{
			_timeLeft = continueTime;
		}
		if (_player == null)
		{
			TileSet start = GetTile(_playerStart);
			if (start.dynamicTiles != null)
			{
				List<TileDynamic> inTheWay = new List<TileDynamic>(start.dynamicTiles);
				for (int i = 0; i < inTheWay.Count; i++)
				{
					Kill(inTheWay[i]);
				}
			}
			SpawnPlayer(_playerStart);
		}
	}

	public int GetLevel()
	{
		return _level;
	}

	public void GetLevelBounds(ref Vector2 min, ref Vector2 max)
	{
		// cells sit on whole units, so the playfield reaches half a cell past the outer ones
		min = new Vector2(-0.5f, -0.5f);
		max = new Vector2(_width, _height);
	}

	#endregion

	#region Grid

	public TileSet GetTile(IntVector2 position)
	{
		if (_grid == null || position.x < 0 || position.y < 0 || position.x >= _width || position.y >= _height)
		{
			return _outside;
		}
		return _grid[position.x, position.y];
	}

	public IntVector2 GetDestinationForDirection(TileDynamic tile, IntVector2 direction)
	{
		return tile.tileGridPosition + direction;
	}

	public TileDynamic InsertTile(IntVector2 position, TileId id, TileDirection direction)
	{
		GameObject go = CreateTileObject(id, position);
		TileDynamic tile = go.GetComponent<TileDynamic>();
		tile.Init(this, position);
		TileSet tileSet = GetTile(position);
		if (tileSet.dynamicTiles == null)
		{
			tileSet.dynamicTiles = new List<TileDynamic>();
		}
		tileSet.dynamicTiles.Add(tile);
		_tiles.Add(tile);
		if (_stopTimeLeft > 0.0f && tile is TileEnemy)
		{
			((TileEnemy)tile).SetFrozen(true);
		}
		return tile;
	}

	/// <summary>
	/// Moves a tile to a new cell; the tiles in the cell it leaves hear OnDynamicTileExit, those in
	/// the cell it enters OnDynamicTileEnter. The player digs, picks up chests and takes the exit.
	/// </summary>
	public void MoveTile(TileDynamic tile, IntVector2 position)
	{
		TileSet from = GetTile(tile.tileGridPosition);
		TileSet to = GetTile(position);
		from.dynamicTiles.Remove(tile);
		if (to.dynamicTiles == null)
		{
			to.dynamicTiles = new List<TileDynamic>();
		}
		to.dynamicTiles.Add(tile);
		tile.tileWorldDirection = position - tile.tileGridPosition;
		tile.tileGridPosition = position;

		List<TileDynamic> others = new List<TileDynamic>(from.dynamicTiles);
		for (int i = 0; i < others.Count; i++)
		{
			others[i].OnDynamicTileExit(tile);
		}
		if (tile.IsKilled)
		{
			return;
		}
		others = new List<TileDynamic>(to.dynamicTiles);
		for (int i = 0; i < others.Count; i++)
		{
			if (others[i] != tile)
			{
				others[i].OnDynamicTileEnter(tile);
			}
		}

		if (tile is TilePlayer)
		{
			PlayerEntered(to, position);
		}
	}

	public void Kill(TileDynamic victim, TileDynamic killer = null)
	{
		if (victim == null || victim.IsKilled)
		{
			return;
		}
		float delay = victim.Die();
		TileSet tileSet = GetTile(victim.tileGridPosition);
		if (tileSet.dynamicTiles != null)
		{
			tileSet.dynamicTiles.Remove(victim);
		}
		_tiles.Remove(victim);
		Destroy(victim.gameObject, delay);

		if (victim is TilePlayer)
		{
			_player = null;
			if (GetTimeLeft() > 0.0f)
			{
				UIController.GetInstance().MoveForward("continue");
			}
		}
	}

	public bool IsExitOpen()
	{
		return _exitOpen;
	}

	private GameObject CreateTileObject(TileId id, IntVector2 position)
	{
		GameObject go = (GameObject)Instantiate(TileTypes.GetTilePrefab(id), new Vector3(position.x, position.y, 0.0f), Quaternion.identity);
		go.transform.parent = _goLevel.transform;
		return go;
	}

	private void SpawnPlayer(IntVector2 position)
	{
		_player = (TilePlayer)InsertTile(position, TileId.Player, TileDirection._urdl);
		Character.CharacterInfo info = CharacterManager.GetInstance().CurCharacterInfo;
		GameObject model = Resources.Load("DE_Default/Prefabs/" + info.prefab, typeof(GameObject)) as GameObject;
		if (model != null)
		{
			GameObject goModel = (GameObject)Instantiate(model, _player.transform.position, Quaternion.identity);
			goModel.transform.parent = _player.transform;
		}
		UIController.GetInstance().GetCameraController().SetPlayer(_player.gameObject);
	}

	private void PlayerEntered(TileSet tileSet, IntVector2 position)
	{
		switch (tileSet.staticTile)
		{
		case TileId.Dirt:
			tileSet.staticTile = TileId.Empty;
			Destroy(tileSet.goStatic);
			SoundManager.PlaySfx("DE_Default/SFX/BDAud_Dig");
			break;
		case TileId.Token:
			tileSet.staticTile = TileId.Empty;
			Destroy(tileSet.goStatic);
			CollectChest(position);
			break;
		case TileId.Exit:
			WinLevel();
			break;
		}
	}

	#endregion

	#region Tick

	void Update()
	{
		if (Controller.GetInstance().IsTimePaused() || _grid == null || _won)
		{
			return;
		}
		float deltaTime = Time.deltaTime;

		if (_stopTimeLeft > 0.0f)
		{
			_stopTimeLeft -= deltaTime;
			if (_stopTimeLeft <= 0.0f)
			{
				_stopTimeLeft = 0.0f;
				SetEnemiesFrozen(false);
				SoundManager.PlaySfx("DE_Default/SFX/BDAud_Thaw");
			}
		}
		else if (_timeLeft > 0.0f)
		{
			// the clock stands still while StopTime runs
			_timeLeft -= deltaTime;
			if (_timeLeft <= 0.0f)
			{
				_timeLeft = 0.0f;
				UIController.GetInstance().MoveForward("continue");
				return;
			}
		}
		if (_score2xLeft > 0.0f)
		{
			_score2xLeft = Mathf.Max(0.0f, _score2xLeft - deltaTime);
		}
		if (_comboTimeLeft > 0.0f)
		{
			_comboTimeLeft -= deltaTime;
			if (_comboTimeLeft <= 0.0f)
			{
				_combo = 0;
			}
		}

		List<TileDynamic> tiles = new List<TileDynamic>(_tiles);
		for (int i = 0; i < tiles.Count && !_won; i++)
		{
			if (!tiles[i].IsKilled)
			{
				tiles[i].Step(deltaTime);
			}
		}
	}

	private void SetEnemiesFrozen(bool frozen)
	{
		for (int i = 0; i < _tiles.Count; i++)
		{
			if (_tiles[i] is TileEnemy)
			{
				((TileEnemy)_tiles[i]).SetFrozen(frozen);
			}
		}
	}

	#endregion

	#region Score

	/// <summary>
	/// WorldsInfo's points for a blue diamond, times the running combo (up to maxDiamondCombo),
	/// doubled under Score2x.
	/// </summary>
	public void CollectDiamond(TileDiamond diamond)
	{
		Kill(diamond, _player);
		_combo = Mathf.Min(_combo + 1, Mathf.Max(1, _worlds.maxDiamondCombo));
		_comboTimeLeft = comboTime * GetCharacterBonus("combo", 100) / 100.0f;
		int points = _worlds.blueDiamondPoints * _combo;
		if (_score2xLeft > 0.0f)
		{
			points *= 2;
		}
		_score += points;
		_diamonds++;
		SoundManager.PlaySfx("DE_Default/SFX/BDAud_Diamond");

		if (!_exitOpen && _diamonds >= _levelInfo.diamondsNeeded)
		{
			_exitOpen = true;
			SoundManager.PlaySfx("DE_Default/SFX/BDAud_Exit_Open");
			UIController.GetInstance().TriggerTutorial();
		}
	}

	/// <summary>
	/// A chest is a token for the gacha screen; the character's chest bonus may add one more.
	/// </summary>
	private void CollectChest(IntVector2 position)
	{
		int count = 1;
		if (Random.Range(0, 100) < GetCharacterBonus("chest", 100) - 100)
		{
			count++;
		}
		_tokens += count;
		GameObject.Find("/Inventory").GetComponent<Inventory>().AddItem(TileId.Token, count);
		PlayerPrefs.Save();
		SoundManager.PlaySfx("DE_Default/SFX/BDAud_Chest");
		if (_hud != null)
		{
			_hud.ShowTokenBubble(position, count);
		}
	}

	private void WinLevel()
	{
		_won = true;
		enabled = false;
		_stars = 0;
		for (int i = 0; i < _levelInfo.starScores.Length; i++)
		{
			if (_score >= _levelInfo.starScores[i])
			{
				_stars++;
			}
		}

		int starsBefore = Controller.GetInstance().StarsCollected;
		_firstWin = _levelFlow.GetNumStars(_level) == 0;
		_levelFlow.SaveProgress(_level, _stars, _score);
		_newWorldUnlocked = UnlockWorldByStars(starsBefore, Controller.GetInstance().StarsCollected);
		// 过关: the first clear of a cave's last level offers the world-complete bonus
		if (_firstWin && Controller.GetInstance().IsLastLevel())
		{
			UIController.isGuoGuan = true;
		}

		SoundManager.PlaySfx("UI/SFX/BDAud_Fanfare");
		UIController.GetInstance().FinishLevel();
	}

	/// <summary>
	/// Unlocks the first star-locked cave whose requirement this win reached; returns its display
	/// name, or null.
	/// </summary>
	private string UnlockWorldByStars(int starsBefore, int starsAfter)
	{
		for (int i = 0; i < _worlds.caves.Length; i++)
		{
			CaveInfo cave = _worlds.caves[i];
			if (CaveInfo.IsStarUnlock(cave.type) && _worlds.IsLocked(cave.name) && starsBefore < cave.starsRequired && starsAfter >= cave.starsRequired)
			{
				WorldsInfo.Unlock(cave.name);
				return cave.displayName;
			}
		}
		return null;
	}

	public float GetTimeLeft()
	{
		return _timeLeft;
	}

	public int GetScore()
	{
		return _score;
	}

	public int GetDiamonds()
	{
		return _diamonds;
	}

	public int GetDiamondsNeeded()
	{
		return _levelInfo.diamondsNeeded;
	}

	public bool WonLevel()
	{
		return _won;
	}

	public int GetStars()
	{
		return _stars;
	}

	// the best score before this play
	public int GetHighScore()
	{
		return _highScore;
	}

	public int GetTokens()
	{
		return _tokens;
	}

	public string NewWorldUnlocked()
	{
		return _newWorldUnlocked;
	}

	public bool IsFirstWin()
	{
		return _firstWin;
	}

	public int GetIntroStars()
	{
		return _introStars;
	}

	public int GetIntroScore()
	{
		return _highScore;
	}

	/// <summary>
	/// The current character's bonus of this kind (Character.powerType/powerValue), else the default.
	/// </summary>
	public int GetCharacterBonus(string powerType, int defaultValue)
	{
		Character.CharacterInfo info = CharacterManager.GetInstance().CurCharacterInfo;
		if (info.powerType == powerType)
		{
			return int.Parse(info.powerValue);
		}
		return defaultValue;
	}

	#endregion

	#region Power-ups and HUD

	/// <summary>
	/// Uses one of the inventory's items: StopTime, Score2x, Dynamite or FreeFloat.
	/// </summary>
	public bool UsePowerUp(TileId id)
	{
		Inventory inventory = GameObject.Find("/Inventory").GetComponent<Inventory>();
		if (_player == null || inventory.GetItemCount(id) <= 0)
		{
			return false;
		}
		inventory.ConsumeItem(id, 1);
		PlayerPrefs.Save();
		_powerUpManager.MakeAvailable(id);

		switch (id)
		{
		case TileId.StopTime:
			_stopTimeLeft = stopTimeDuration + GetCharacterBonus("freeze", 0);
			SetEnemiesFrozen(true);
			break;
		case TileId.Score2x:
			_score2xLeft = score2xDuration + GetCharacterBonus("score2x", 0);
			break;
		case TileId.Dynamite:
			Explode(_player.tileGridPosition);
			break;
		case TileId.FreeFloat:
			// a look around the level through the spyglass, with time stopped
			UIController.GetInstance().GetCameraController().SetSpyglassVignette(true);
			UIController.GetInstance().GetCameraController().StartPan(PanTarget.FreeFloat);
			UIController.GetInstance().MoveForward("freefloat");
			break;
		}
		return true;
	}

	public void EndFreeFloat()
	{
		UIController.GetInstance().GetCameraController().SetSpyglassVignette(false);
		UIController.GetInstance().GetCameraController().StartPan(PanTarget.Player);
		UIController.GetInstance().MoveBackward();
	}

	public bool Score2xActive()
	{
		return _score2xLeft > 0.0f;
	}

	/// <summary>
	/// Clears the cells around the player: dirt and inner walls go, boulders and enemies die.
	/// </summary>
	private void Explode(IntVector2 center)
	{
		for (int y = center.y - dynamiteRadius; y <= center.y + dynamiteRadius; y++)
		{
			for (int x = center.x - dynamiteRadius; x <= center.x + dynamiteRadius; x++)
			{
				// the outer wall holds the level together
				if (x <= 0 || y <= 0 || x >= _width - 1 || y >= _height - 1)
				{
					continue;
				}
				TileSet tileSet = _grid[x, y];
				if (tileSet.staticTile == TileId.Dirt || tileSet.staticTile == TileId.Wall)
				{
					tileSet.staticTile = TileId.Empty;
					Destroy(tileSet.goStatic);
				}
				if (tileSet.dynamicTiles != null)
				{
					List<TileDynamic> inBlast = new List<TileDynamic>(tileSet.dynamicTiles);
					for (int i = 0; i < inBlast.Count; i++)
					{
						if (!(inBlast[i] is TilePlayer) && !(inBlast[i] is TileDiamond))
						{
							Kill(inBlast[i]);
						}
					}
				}
			}
		}
		GameObject goExplosion = ObjectPool.Instance.GetObjectForType("ExplodeRed", false);
		goExplosion.transform.position = new Vector3(center.x, center.y, 0.0f);
		SoundManager.PlaySfx("DE_Default/SFX/DY_Explode");
		UIController.GetInstance().GetCameraController().ExecuteCameraShake();
	}

	public void SetHUD(GameObject hud)
	{
		_hud = hud.GetComponent<ScreenHUD>();
		UIController.GetInstance().ResetControllerConfig(Controls, true);
	}

	public void DestroyHUD()
	{
		if (_hud != null)
		{
			Destroy(_hud.gameObject);
		}
		_hud = null;
	}

	#endregion
}
