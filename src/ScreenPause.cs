/*
 * Pause menu that shows the current level name and offers resume, restart, options, level select
 * and title. Resume hands control back to UIController, and the Pause button and back event do the
 * same. Leaving for level select or title resumes time, stores the destination in _whereTo, fades
 * to black, and only then moves forward in StartLoading.
 */
using System;
using UnityEngine;

public sealed class ScreenPause : ScreenBase
{
		private string sLevelName = string.Empty;

		public UILabel LevelName;

		private string _whereTo;
    public GameObject goPanelMain;
		public GameObject goPanelScreenShot;
    public GameObject goPanelScrim;

    private void Start()
		{
				this.sLevelName = scVars.sCurrentLevelName;
				this.LevelName.text = this.sLevelName;
				InputCtrl.backPressedEvent += this.ActionResume;
		}

		public override void OnNetworkError(string reason, Action callback)
		{
		}

		private void Update()
		{
				if (InputCtrl.GetButtonDown("Pause"))
				{
						// Consumes the press before resuming.
						InputCtrl.Consume("Pause");
						this.ActionResume();
				}
		}

		public void ActionRestart()
		{
				// Restart needs at least 5 stamina or the level's Vit flag set to 1. A Vit 1 level
				// restarts at no cost; otherwise 5 are deducted.
				if (PlayerPrefs.GetInt("_Stamina") >= 5 || PlayerPrefs.GetInt(scVars.sCurrentSceneName + "Vit") == 1)
				{
						Controller controller = this.GetController();
						if (PlayerPrefs.GetInt(scVars.sCurrentSceneName + "Vit") == 0)
						{
								ShowIentens._instance.MinusCurrentIntents(5);
						}
						else
						{
								ShowIentens._instance.MinusCurrentIntents(0);
						}
						controller.RestartLevel();
						// Resumes the UI with false, so time is not resumed here, after the level
						// restart.
						this.CleanupAndResume(false);
						PlayerPrefs.DeleteKey("FDJ");
						PlayerPrefs.DeleteKey("CompletedCooldown_Update");
				}
				else
				{
						UIController.GetInstance().LoadPopupPause();
				}
		}

		public void ActionResume()
		{
				this.CleanupAndResume(true);
		}

		public void ActionLevelSelect()
		{
				Controller controller = this.GetController();
				controller.ResumeTime();
				this.CleanupAndQuit("level");
		}

		public void ActionTitle()
		{
				Controller controller = this.GetController();
				controller.ResumeTime();
				this.CleanupAndQuit("title");
		}

		public void ActionOptions()
		{
				this.CleanupAndMoveForward("options");
		}

		private void CleanupAndMoveForward(string whereTo)
		{
				MoveForward(whereTo);
		}

		private void CleanupAndQuit(string whereTo)
		{
				// Must be set before the fade, because StartLoading reads it in the callback.
				this._whereTo = whereTo;
				UIController.GetInstance().FadeToBlack(new UIController.FadeCallback(this.StartLoading));
		}

		public void StartLoading()
		{
				MoveForward(this._whereTo);
		}

		private void CleanupAndResume(bool bResumeTime = true)
		{
				UIController.GetInstance().Resume(bResumeTime);
		}

		private void OnDestroy()
		{
				InputCtrl.backPressedEvent -= this.ActionResume;
		}

		private void ClosePopup(bool bResult)
		{
		}
}
