using System;
using UnityEngine;

/// <summary>
/// Stamina (体力) on the level select screen. One point comes back every 120 s up to 60, or 90 with
/// the VIP pack (StaminaMax 123). The count is the "_Stamina" pref and the start of the running
/// point is the "lastTime" pref, so _instance still works after its screen is destroyed and the
/// time spent away is counted on the next Start.
/// </summary>
public class ShowIentens : MonoBehaviour
{
	public static ShowIentens _instance;

	public UILabel intentsText;
	public UILabel timeDownText;

	private int maxSecond = 120;
	private int currentIntents = 30;	// 获取不到的话默认为30
	private float secondsLeft;
	private int shownIntents = -1;

	public void Awake()
	{
		_instance = this;
	}

	public void Start()
	{
		currentIntents = PlayerPrefs.GetInt("_Stamina", currentIntents);
		PlayerPrefs.SetInt("_Stamina", currentIntents);
		AddIntentsSinceLastTime();
		shownIntents = -1;
		ShowIntents();
	}

	void Update()
	{
		currentIntents = PlayerPrefs.GetInt("_Stamina");
		if (currentIntents < GetMaxIntents())
		{
			secondsLeft -= Time.deltaTime;
			if (secondsLeft <= 0f)
			{
				currentIntents++;
				PlayerPrefs.SetInt("_Stamina", currentIntents);
				PlayerPrefs.SetString("lastTime", DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"));
				secondsLeft += maxSecond;
			}
		}
		else
		{
			secondsLeft = maxSecond;
		}
		ShowIntents();
	}

	/// <summary>
	/// Takes n points (5 for a level, 0 where the cave's Vit is 1), never below zero.
	/// </summary>
	public void MinusCurrentIntents(int n)
	{
		currentIntents = PlayerPrefs.GetInt("_Stamina");
		int max = GetMaxIntents();
		// Leaving the cap starts the refill clock now.
		if (currentIntents >= max && currentIntents - n < max)
		{
			PlayerPrefs.SetString("lastTime", DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"));
			secondsLeft = maxSecond;
		}
		currentIntents = Mathf.Max(0, currentIntents - n);
		PlayerPrefs.SetInt("_Stamina", currentIntents);
		PlayerPrefs.Save();
		ShowIntents();
	}

	int GetMaxIntents()
	{
		if (PlayerPrefs.GetInt("StaminaMax") == 123)
		{
			return 90;
		}
		return 60;
	}

	/// <summary>
	/// Adds the points earned since "lastTime" and keeps the part of the running point.
	/// </summary>
	void AddIntentsSinceLastTime()
	{
		string fnowTime = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
		DateTime now = DateTime.Parse(fnowTime);
		DateTime last = DateTime.Parse(PlayerPrefs.GetString("lastTime", fnowTime));
		int max = GetMaxIntents();

		if (currentIntents >= max)
		{
			last = now;
		}
		else
		{
			int addIntents = (int)(now.Subtract(last).TotalSeconds / maxSecond);
			if (addIntents > 0)
			{
				currentIntents = Mathf.Min(max, currentIntents + addIntents);
				last = last.AddSeconds(addIntents * maxSecond);
				if (currentIntents >= max)
				{
					last = now;
				}
				PlayerPrefs.SetInt("_Stamina", currentIntents);
			}
		}
		PlayerPrefs.SetString("lastTime", last.ToString("yyyy-MM-dd H:mm:ss"));
		PlayerPrefs.Save();
		secondsLeft = maxSecond - (float)now.Subtract(last).TotalSeconds;
	}

	void ShowIntents()
	{
		bool infinite = PlayerPrefs.GetInt(Controller.GetInstance().GetLevelFlow().name + "Vit") == 1;
		// The count label changes only with the count, so the level select's "-5" preview stays.
		if (intentsText != null && shownIntents != currentIntents)
		{
			shownIntents = currentIntents;
			if (infinite)
			{
				intentsText.text = "无限";
			}
			else
			{
				intentsText.text = currentIntents + "/" + GetMaxIntents();
			}
		}

		if (timeDownText != null)
		{
			if (currentIntents < GetMaxIntents() && !infinite)
			{
				int seconds = Mathf.Max(0, Mathf.CeilToInt(secondsLeft));
				timeDownText.text = string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
			}
			else
			{
				timeDownText.text = string.Empty;
			}
		}
	}
}
