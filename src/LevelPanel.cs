using UnityEngine;

/// <summary>
/// One level tile on the level select screen: number, stars, lock and the trial stop sign. A tap on
/// a playable level starts it when there is stamina for it, else opens the stamina store.
/// </summary>
public sealed class LevelPanel : MonoBehaviour
{
	// 扣体力的提示，ScreenLevelSelect.Update 显示后清除
	public static bool isLoseBlood = false;

	public UILabel lbLevel;
	public UISprite spStar1;
	public UISprite spStar2;
	public UISprite spStar3;
	public GameObject goLock;
	public GameObject goStopSign;
	public GameObject spBrightener;

	IScreenLevelSelect _parent;

	int _index;
	int _stars;
	bool _locked;
	bool _stopSign;

	public void SetParent(IScreenLevelSelect parent)
	{
		_parent = parent;
	}

	public void SetLevel(int index, int stars, bool locked, bool stopSign)
	{
		_index = index;
		_stars = stars;
		_locked = locked;
		_stopSign = stopSign;

		// "Level 1", "Level 2" ... so each tile can be told apart
		gameObject.name = "Level " + (index + 1);

		ShowState();
	}

	public void UnlockLevel()
	{
		_locked = false;
		_stopSign = false;

		ShowState();
	}

	void ShowState()
	{
		lbLevel.text = (_index + 1).ToString();
		lbLevel.gameObject.SetActive(!_locked);

		spStar1.gameObject.SetActive(!_locked && _stars > 0);
		spStar2.gameObject.SetActive(!_locked && _stars > 1);
		spStar3.gameObject.SetActive(!_locked && _stars > 2);

		// The stop sign replaces the lock on the trial world's closed levels.
		goLock.SetActive(_locked && !_stopSign);
		goStopSign.SetActive(_stopSign);
	}

	void OnClick()
	{
		if (_locked)
		{
			SoundManager.PlaySfx("UI/SFX/Locked");
			return;
		}

		// 体力不足5点，且不是无限体力
		bool bInfinite = (PlayerPrefs.GetInt(scVars.sCurrentSceneName + "Vit") == 1);
		if (PlayerPrefs.GetInt("_Stamina") >= 5 || bInfinite)
		{
			SoundManager.PlaySfx("UI/SFX/Select");
			if (!bInfinite)
			{
				isLoseBlood = true;
			}
			PlayerPrefs.SetInt("WorldLevel", _index + 1);
			_parent.ActionLevelSelect(_index);
		}
		else
		{
			SoundManager.PlaySfx("UI/SFX/Locked");
			_parent.ActionStaminaStore();
		}
	}
}
