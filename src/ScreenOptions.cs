/*
 * Options screen that shows and toggles the music, sound effects and haptic settings by swapping
 * icons, and opens the language, controls, credits, restore-purchases, reset, help and privacy
 * actions. Start sets each icon from the current setting and hides the restore, reset and credits
 * buttons when opened over a pause. It then packs the visible nav entries into a four-column grid
 * and links their joystick neighbours. Toggle handlers flip a setting and then refresh its icon.
 * While a reset confirmation is open, bWaitForReset blocks the Pause button and the back event
 * until DoResetGame clears it.
 */
using System;
using UnityEngine;

public sealed class ScreenOptions : ScreenBase
{
		public ButtonIcon Sfx;

		public ButtonIcon Music;

		public ButtonIcon RestoreMTX;

		public ButtonIcon ResetGame;

		public ButtonIcon Controls;

		public ButtonIcon Credits;

		public ButtonIcon Store;

		public ButtonIcon HelpMe;

		public ButtonIcon Language;

		public ButtonIcon RateThis;

		public UISprite Scrim;

		public JoystickNav navBack;

		public JoystickNav navMusic;

		public JoystickNav navSFX;

		public JoystickNav navControls;

		public JoystickNav navLanguage;

		public JoystickNav navRestore;

		public JoystickNav navStore;

		public JoystickNav navReset;

		public JoystickNav navHelp;

		public JoystickNav navPrivacy;

		public JoystickNav navCredits;

		public JoystickNav navRate;

		/// <summary>
		/// True when the screen opened over a paused game; read once in Start, it gates credits,
		/// restore and reset.
		/// </summary>
		private bool bIsPaused;

		public UISprite spFrame;

		/// <summary>
		/// Set while the reset confirmation popup is open, so Pause and back do not leave the
		/// screen underneath it.
		/// </summary>
		private bool bWaitForReset;

		private void Start()
		{
				this.UpdateMusic();
				this.UpdateSFX();
				this.UpdateHaptics();
				this.Store.gameObject.SetActive(false);
				this.bIsPaused = UIController.GetInstance().InPause();
				// Hiding happens before the grid is built, so any nav entry under a hidden button
				// fails the activeInHierarchy checks below.
				if (this.bIsPaused)
				{
						this.RestoreMTX.gameObject.SetActive(false);
						this.ResetGame.gameObject.SetActive(false);
						this.Credits.gameObject.SetActive(false);
				}
				this.Scrim.enabled = this.bIsPaused;
				// Visible entries are packed in a fixed order with no gaps. At most 11 candidates
				// fill the 16 slots, so every filled slot is below 12 and the loop reaches it.
				JoystickNav[] navGrid = new JoystickNav[16];
				int iNavCount = 0;
				if (this.navMusic.gameObject.activeInHierarchy)
				{
						navGrid[iNavCount] = this.navMusic;
						iNavCount++;
				}
				if (this.navSFX.gameObject.activeInHierarchy)
				{
						navGrid[iNavCount] = this.navSFX;
						iNavCount++;
				}
				if (this.navControls.gameObject.activeInHierarchy)
				{
						navGrid[iNavCount] = this.navControls;
						iNavCount++;
				}
				if (this.navLanguage.gameObject.activeInHierarchy)
				{
						navGrid[iNavCount] = this.navLanguage;
						iNavCount++;
				}
				if (this.navRestore.gameObject.activeInHierarchy)
				{
						navGrid[iNavCount] = this.navRestore;
						iNavCount++;
				}
				if (this.navStore.gameObject.activeInHierarchy)
				{
						navGrid[iNavCount] = this.navStore;
						iNavCount++;
				}
				if (this.navReset.gameObject.activeInHierarchy)
				{
						navGrid[iNavCount] = this.navReset;
						iNavCount++;
				}
				if (this.navHelp.gameObject.activeInHierarchy)
				{
						navGrid[iNavCount] = this.navHelp;
						iNavCount++;
				}
				if (this.navPrivacy.gameObject.activeInHierarchy)
				{
						navGrid[iNavCount] = this.navPrivacy;
						iNavCount++;
				}
				if (this.navCredits.gameObject.activeInHierarchy)
				{
						navGrid[iNavCount] = this.navCredits;
						iNavCount++;
				}
				if (this.navRate.gameObject.activeInHierarchy)
				{
						navGrid[iNavCount] = this.navRate;
						iNavCount++;
				}
				// Stops 4 short so navGrid[i + 4] and navGrid[i + 1] stay in bounds. For example, i =
				// 5 gets Up 1, Down 9, Left 4, Right 6.
				for (int i = 0; i < navGrid.Length - 4; i++)
				{
						if (null != navGrid[i])
						{
								// The first row, indices 0 to 3, goes Up to the back button.
								if (4 > i)
								{
										navGrid[i].Up = this.navBack;
								}
								else
								{
										navGrid[i].Up = navGrid[i - 4];
								}
								if (null != navGrid[i + 4])
								{
										navGrid[i].Down = navGrid[i + 4];
								}
								// Left uses the previous entry even at a row start, so index 4
								// goes Left to 3 and index 3 goes Right to 4.
								if (0 < i)
								{
										navGrid[i].Left = navGrid[i - 1];
								}
								if (null != navGrid[i + 1])
								{
										navGrid[i].Right = navGrid[i + 1];
								}
						}
				}
				// Removed in OnDestroy so the handler does not outlive the screen.
				InputCtrl.backPressedEvent += this.ActionBack;
		}

		public override void OnNetworkError(string reason, Action callback)
		{
		}

		private void Update()
		{
				// Pause leaves the screen unless the reset popup is still waiting for an answer.
				if (InputCtrl.GetButtonDown("Pause") && !this.bWaitForReset)
				{
						this.CleanupAndMoveBackward();
				}
		}

		private void UpdateHaptics()
		{
				// The Store button carries the haptics icon here, even though Start hides its
				// object.
				if (sysHaptic.HapticsEnabled)
				{
						this.Store.OverrideIcon("icn_haptic_on");
				}
				else
				{
						this.Store.OverrideIcon("icn_haptic_off");
				}
		}

		private void UpdateSFX()
		{
				// Any volume above zero counts as on.
				if (0f < SoundManager.GetSfxVolume())
				{
						this.Sfx.OverrideIcon("icn_sfx");
				}
				else
				{
						this.Sfx.OverrideIcon("icn_sfx_off");
				}
		}

		private void UpdateMusic()
		{
				if (0f < SoundManager.GetMusicVolume())
				{
						this.Music.OverrideIcon("icn_music");
				}
				else
				{
						this.Music.OverrideIcon("icn_music_off");
				}
		}

		private void ActionSFX()
		{
				// 1 - v swaps full and silent: 1 becomes 0 and 0 becomes 1, while a partial 0.3
				// becomes 0.7 and still shows as on.
				float sfxVolume = SoundManager.GetSfxVolume();
				SoundManager.SetSfxVolume(1f - sfxVolume);
				this.UpdateSFX();
		}

		private void ActionMusic()
		{
				float musicVolume = SoundManager.GetMusicVolume();
				SoundManager.SetMusicVolume(1f - musicVolume);
				this.UpdateMusic();
		}

		private void ActionCredits()
		{
				// Does nothing when opened from pause, in line with the hidden button.
				if (!this.bIsPaused)
				{
						this.CleanupAndMoveForward("credits");
				}
		}

		private void ActionHaptics()
		{
				sysHaptic.HapticsEnabled = !sysHaptic.HapticsEnabled;
				this.UpdateHaptics();
		}

		private void ActionRestoreMTX()
		{
				if (!this.bIsPaused)
				{
						Debug.Log("--------------------------------------------ActionRestoreMTX---------------------------------------");
						// DoRestoreMTX receives the answer from the popup.
						UIController.GetInstance().LoadPopup("STR_TRANSACTION", "STR_ARE_YOU_SURE_RESTORE_MTX", "STR_YES", "STR_NO", new GenPop.GenPopCallback(this.DoRestoreMTX), true);
				}
		}

		private void ActionLanguageSelect()
		{
				this.CleanupAndMoveForward("language");
		}

		private void ActionControlsSelect()
		{
				this.CleanupAndMoveForward("controls");
				if (ScreenResults.isTeachStep)
				{
						ScreenLevelSelect.isTeachTwo = true;
						Debug.Log("=====================isTeachTwo====???????????");
				}
		}

		private void ActionResetGame()
		{
				if (!this.bIsPaused)
				{
						UIController.GetInstance().LoadPopup("STR_RESET_GAME", "STR_ARE_YOU_SURE_RESET_GAME", "STR_YES", "STR_NO", new GenPop.GenPopCallback(this.DoResetGame), true);
						// Set after the popup opens; DoResetGame clears it whatever the answer.
						this.bWaitForReset = true;
				}
		}

		private void ActionRateApp()
		{
		}

		private void ActionHelp()
		{
				string sSubject = "BoulderDash:";
				if (PlayerPrefs.HasKey("ISPD"))
				{
						Application.OpenURL("mailto:somewhere?subject=" + sSubject);
				}
				else
				{
						Application.OpenURL("mailto:somewhere?subject=" + sSubject);
				}
		}

		private void ActionPrivacy()
		{
				Application.OpenURL("http://somewhere/about/privacy-policy/");
		}

		private void CleanupAndMoveForward()
		{
				MoveForward("store");
		}

		private void ActionBack()
		{
				Debug.Log("-------------Finished----------230-------");
				if (!this.bWaitForReset)
				{
						this.CleanupAndMoveBackward();
				}
		}

		private void DoRestoreMTX(bool bConfirm)
		{
				// Subscribes before starting the restore so the finish event is not missed. The
				// handler removes itself, so each confirmation listens once.
				if (bConfirm)
				{
						StoreKitListener.inventoryRestoreEvent += this.restoreTransactionsFinished;
						StoreKitListener.RestorePurchases(true);
				}
		}

		private void restoreTransactionsFailed(string error)
		{
				StoreKitListener.inventoryRestoreEvent -= this.restoreTransactionsFinished;
		}

		private void restoreTransactionsFinished()
		{
				StoreKitListener.inventoryRestoreEvent -= this.restoreTransactionsFinished;
		}

		private void DoResetGame(bool value)
		{
				// Cleared first so Pause and back work again even when the user declines.
				this.bWaitForReset = false;
				if (value)
				{
						// Volumes, controls, the PsAB string and whether ISPD existed are captured
						// before PlayerPrefs.DeleteAll and written back afterwards. The reset
						// therefore keeps these values while clearing the rest of PlayerPrefs and
						// resetting the inventory, power-ups, store listener and characters.
						float sfxVolume = SoundManager.GetSfxVolume();
						float musicVolume = SoundManager.GetMusicVolume();
						GameController.ControlsConfiguration controls = GameController.GetInstance().Controls;
						string sPsAB = PlayerPrefs.GetString("PsAB");
						bool bHadISPD = PlayerPrefs.HasKey("ISPD");
						GameObject.Find("/Inventory").GetComponent<Inventory>().ResetAll();
						GameController.GetInstance().GetPowerUpManager().ClearAllAvailable();
						PlayerPrefs.DeleteAll();
						StoreKitListener.Reset();
						CharacterManager.GetInstance().Reset();
						SoundManager.SetSfxVolume(sfxVolume);
						SoundManager.SetMusicVolume(musicVolume);
						GameController.GetInstance().Controls = controls;
						if (bHadISPD)
						{
								PlayerPrefs.SetInt("ISPD", 1);
						}
						// TELM is always set to 1 after a reset, and Save flushes the prefs before
						// RestorePurchases is called with false.
						PlayerPrefs.SetInt("TELM", 1);
						PlayerPrefs.SetString("PsAB", sPsAB);
						PlayerPrefs.Save();
						StoreKitListener.RestorePurchases(false);
				}
		}

		private void CleanupAndMoveForward(string whereTo)
		{
				MoveForward(whereTo);
		}

		private void CleanupAndMoveBackward()
		{
				MoveBackward();
		}

		private void OnDestroy()
		{
				InputCtrl.backPressedEvent -= this.ActionBack;
		}
}
