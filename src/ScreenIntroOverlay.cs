using UnityEngine;

/// <summary>
/// Shown over a freshly loaded level: its name, the diamonds it needs, and the stars and best
/// score so far. A tap starts play.
/// </summary>
public class ScreenIntroOverlay : MonoBehaviour
{
	public UILabel lbLevelName;
	public UILabel lbDiamonds;
	public UILabel lbBestScore;
	public UISprite spStar1;
	public UISprite spStar2;
	public UISprite spStar3;

	private UIController _ui;

	public void Init(int level, UIController ui, int stars, int score)
	{
		_ui = ui;
		scVars.sCurrentLevelName = WorldsInfo.Load().FormatCaveName(Controller.GetInstance().GetCave(), level);
		scVars.gameLevel = level + 1;

		lbLevelName.text = scVars.sCurrentLevelName;
		lbDiamonds.text = GameController.GetInstance().GetDiamondsNeeded().ToString();
		lbBestScore.text = score.ToString();
		spStar1.gameObject.SetActive(stars > 0);
		spStar2.gameObject.SetActive(stars > 1);
		spStar3.gameObject.SetActive(stars > 2);
	}

	public void ActionStart()
	{
		// the overlay goes at the end of the frame, so a second tap must not start play twice
		if (_ui != null)
		{
			UIController ui = _ui;
			_ui = null;
			SoundManager.PlaySfx("UI/SFX/Select");
			ui.UnloadIntroOverlay();
		}
	}
}
