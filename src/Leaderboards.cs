using UnityEngine;

/// <summary>
/// Leaderboard totals. No online service on this platform: the totals are kept in PlayerPrefs.
/// </summary>
public static class Leaderboards
{
	public static void UpdateScore() {
		int score = WorldsInfo.Load().GetTotalScore();
		PlayerPrefs.SetInt("LeaderboardScore", score);
		Debug.Log("Leaderboards score " + score);
	}

	public static void AddChests(int count) {
		int chests = PlayerPrefs.GetInt("LeaderboardChests") + count;
		PlayerPrefs.SetInt("LeaderboardChests", chests);
		Debug.Log("Leaderboards chests " + chests);
	}
}
