using UnityEngine;

/// <summary>
/// Which power-ups (StopTime, Score2x, Dynamite, FreeFloat) the player has been given; the HUD
/// shows a power-up's button once it is available.
/// </summary>
public class PowerUpManager
{
	private static readonly TileId[] _powerUps = { TileId.StopTime, TileId.Score2x, TileId.Dynamite, TileId.FreeFloat };

	// true for the ids this manager handles
	public bool CheckAvailable(TileId id)
	{
		return System.Array.IndexOf(_powerUps, id) >= 0;
	}

	public void MakeAvailable(TileId id)
	{
		PlayerPrefs.SetInt("PowerUp_" + id.ToString(), 1);
	}

	public bool IsAvailable(TileId id)
	{
		return PlayerPrefs.GetInt("PowerUp_" + id.ToString()) == 1;
	}

	public void ClearAllAvailable()
	{
		for (int i = 0; i < _powerUps.Length; i++)
		{
			PlayerPrefs.DeleteKey("PowerUp_" + _powerUps[i].ToString());
		}
	}
}
