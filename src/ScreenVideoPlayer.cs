/*
 * Runs a rewarded-video screen with a limited number of views that refills one view per interval,
 * saved in PlayerPrefs as "vCur" (views left) and "vTim" (binary DateTime of the last view or
 * refill). Button actions and video callbacks mostly set iShowMessageNextUpdate to a message code
 * instead of switching panels themselves. Update then shows that panel, grants the chest or gold
 * reward, and hides the video buttons when no views remain. Update also runs the refill countdown,
 * a one-second particle delay and a periodic check for completed offers.
 */
using System;
using UnityEngine;

public sealed class ScreenVideoPlayer : ScreenBase {
  public PanelOffer scOfferConnect;

  public GameObject goMsgDefault;
  public GameObject goMsgGotChest;
  public GameObject goMsgGotGold;
  public GameObject goMsgVideoAbort;
  public GameObject goMsgNoVideo;
  public GameObject goMsgOfferProg;
  public GameObject goMsgLoading;
  public GameObject goMsgTimer;

  public UILabel lbDefaultText;
  public UILabel lbGoldAwarded;
  public UILabel lbChestAwarded;
  public UILabel lbTimerText;

  public GameObject goBtnBack;
  public GameObject goBtnChest;
  public GameObject goBtnGold;
  public GameObject goBtnOffer;
  public GameObject goBtnTapjoy;

  public ParticleSystem ptKaboom;
  public GetInventory scInvChests;
  public GetInventory scInvGold;

  public AudioSource audEffect;

  private float _fKaboomTimer;

  /// <summary>
  /// "gold" or "chest", set by the button pressed and read when the video reports it finished.
  /// </summary>
  private string _sRewardType = string.Empty;
  private int _iGoldReward = 2;
  private int _iChestReward = 1;

  private DateTime dtLastView;
  private int iVideoInterval = 300; // 5 minutes
  private int iVideoViewMax = 5;
  private int iVideoViewCur;

  private float fCheckForOfferRewardTimer;

  /// <summary>
  /// Pending message code: 0 none, 1 default, 2 chest reward, 3 gold reward, 4 aborted, 5 no video,
  /// 6 loading, 7 timer, 8 offer progress. Update consumes it and resets it to 0.
  /// </summary>
  private int iShowMessageNextUpdate;
  private JoystickNav navCurrent;
  private JoystickNav navRememberLastControl;

  void Start() {
    _iGoldReward = scVars.vid_rewardgold;
    _iChestReward = scVars.vid_rewardchest;
    lbGoldAwarded.text = _iGoldReward.ToString() + " x";
    lbChestAwarded.text = _iChestReward.ToString() + " x";

    audEffect.volume = SoundManager.GetSfxVolume();

    iVideoInterval = scVars.iVideoViewTimer;
    iVideoViewMax = scVars.iVideoViewLimit;

    // Calculate the resupply state
    iVideoViewCur = PlayerPrefs.GetInt("vCur", iVideoViewMax);
    dtLastView = DateTime.Now;
    if(!PlayerPrefs.HasKey("vTim")) {
      PlayerPrefs.SetString( "vTim", DateTime.Now.ToBinary().ToString() );
    }

    dtLastView = DateTime.FromBinary(
      System.Convert.ToInt64( PlayerPrefs.GetString("vTim")) );
    // Adds one view for each whole interval since the saved time and advances dtLastView by that
    // interval, stopping at the maximum. Example: interval 300, max 5, 2 saved, last view 700 s
    // ago gives 4 views, with 100 s of the next interval already used.
    while(DateTime.Now > dtLastView.AddSeconds(iVideoInterval)) {
      ++iVideoViewCur;
      dtLastView = dtLastView.AddSeconds(iVideoInterval);
      if(iVideoViewMax <= iVideoViewCur) {
        break;
      }
    }
    // Caps a saved count that is larger than the current maximum.
    if(iVideoViewMax < iVideoViewCur) {
      iVideoViewCur = iVideoViewMax;
    }
    PlayerPrefs.SetInt("vCur", iVideoViewCur);
    PlayerPrefs.Save();

    iShowMessageNextUpdate = 1;

    // While views remain, the refill clock restarts from now. With none left, the saved time is
    // kept so the countdown carries on, and the timer message is queued instead.
    if(0 < iVideoViewCur) {
      PlayerPrefs.SetString("vTim", DateTime.Now.ToBinary().ToString());
    } else {
      iShowMessageNextUpdate = 7; // show timer
    }

    InputCtrl.backPressedEvent += ActionBack;
  }

  /// <summary>
  /// Writes the views-left count into the default text, hides every message panel, shows the
  /// default one only when asked, and shows the chest and gold buttons only while views remain.
  /// </summary>
  private bool ClearMessages(bool bShowDefault=true) {
    bool bHasMoreVid = true;
    lbDefaultText.text = string.Format(Localization.Get("STR_MISC_VIDEO_DEFAULT"), iVideoViewCur );
    goMsgDefault.SetActive(bShowDefault);
    goMsgGotChest.SetActive(false);
    goMsgGotGold.SetActive(false);
    goMsgVideoAbort.SetActive(false);
    goMsgOfferProg.SetActive(false);
    goMsgNoVideo.SetActive(false);
    goMsgLoading.SetActive(false);
    goMsgTimer.SetActive(false);

    if(1 > iVideoViewCur) {
      goBtnChest.SetActive(false);
      goBtnGold.SetActive(false);
      bHasMoreVid = false;
    } else {
      goBtnChest.SetActive(true);
      goBtnGold.SetActive(true);
    }

    return bHasMoreVid;
  }

  /// <summary>
  /// Only switches panels; with no views left it queues the timer message instead.
  /// </summary>
  private void RunVideo() {
    if(0 < iVideoViewCur) {
      ClearMessages(false);
      goMsgLoading.SetActive(true);
    } else {
      iShowMessageNextUpdate = 7; // show timer
    }
  }

  //-----------------------------------------------
  // UI Events - Offers
  //-----------------------------------------------

  public void ActionOffer() {
    // Also sets the offer check in Update to run about 4 s later, through case 8.
    iShowMessageNextUpdate = 8; // show progress message

    navCurrent = goBtnOffer.GetComponent<JoystickNav>();
  }

  ///Moves to the Video screen
  public void ActionVideoChest() {
    _sRewardType = "chest";
    RunVideo();

    navCurrent = goBtnChest.GetComponent<JoystickNav>();
  }
  /// Moves to the Video screen
  public void ActionVideoGold() {
    _sRewardType = "gold";
    RunVideo();

    navCurrent = goBtnGold.GetComponent<JoystickNav>();
  }

  
  public void ActionDefault() {
    iShowMessageNextUpdate = 1;
  }
  
  //-----------------------------------------------
  // Video Play Events
  //-----------------------------------------------
  public void VideoEventIsAvailable(bool bState) {
    if(!bState) {
      iShowMessageNextUpdate = 5;
    }
  }

  public void VideoEventError(string sMessage) {
    iShowMessageNextUpdate = 5;
  }

  /// <summary>
  /// A finished video queues the reward for Update, spends one view and saves the count and time.
  /// On the last view the buttons hide, and focus moves to the offer button if it was on one of
  /// them. An aborted video queues code 4 and any other message code 5.
  /// </summary>
  public void VideoEventComplete(string sMessage) {
    if("CLOSE_FINISHED" == sMessage) {

      if("gold" == _sRewardType) {
        iShowMessageNextUpdate = 3;
      } else if("chest" == _sRewardType) {
        iShowMessageNextUpdate = 2;
      }

      --iVideoViewCur;
      
      dtLastView = DateTime.Now;
      PlayerPrefs.SetInt("vCur", iVideoViewCur);
      PlayerPrefs.SetString("vTim", DateTime.Now.ToBinary().ToString());
      PlayerPrefs.Save();

      if(1 > iVideoViewCur) {
        goBtnChest.SetActive(false);
        goBtnGold.SetActive(false);

        if(goBtnChest.GetComponent<JoystickNav>()==navCurrent ||
          goBtnGold.GetComponent<JoystickNav>()==navCurrent) {
          navCurrent.Deactivate();
          navCurrent = goBtnOffer.GetComponent<JoystickNav>();
          navCurrent.Activate();
        }
      }

    } else if("CLOSE_ABORTED" == sMessage) {
      iShowMessageNextUpdate = 4;
    } else {
      iShowMessageNextUpdate = 5;
    }
  }

  /// <summary>
  /// The effect is reset and hidden here; Update enables and plays it once the one-second timer
  /// runs out.
  /// </summary>
  private void PlayKaboom() {
    ptKaboom.Stop();
    ptKaboom.Clear();
    ptKaboom.gameObject.SetActive(false);
    _fKaboomTimer = 1f;
  }

  public void ActionBack() {
	  Debug.Log("======================tuichu-----------------------1-------------");
    MoveBackward();
  }

  void Update() {
    // Delayed spawn of kaboom for Unity3D particle adjust
    if(0 < _fKaboomTimer) {
      // Scaled time, unlike the unscaled offer timer, so this delay stops while the game is
      // paused.
      _fKaboomTimer -= Time.deltaTime;
      if(0>=_fKaboomTimer) {
        ptKaboom.gameObject.SetActive(true);
        ptKaboom.Play();
      }
    }

    // Time left until the next refill; negative once the interval has passed.
    TimeSpan t = dtLastView.AddSeconds(iVideoInterval) - DateTime.Now;
    if(goMsgTimer.activeInHierarchy) {
      // While no views remain the label counts down in minutes and seconds; once a view is back,
      // the default message is queued instead.
      if(1 > iVideoViewCur) {
        lbTimerText.text = string.Format(Localization.Get("STR_MISC_VIDEO_TIME"), t.Minutes, t.Seconds);
      } else {
        iShowMessageNextUpdate = 1;
      }
    }

    // Do this check after showing the timer, so we can see the zerofied value before refresh
    if(0 > t.TotalSeconds) {
      // Restores one view, capped at the maximum, restarts the interval from now and saves both
      // values.
      ++iVideoViewCur;
      if(iVideoViewMax < iVideoViewCur) {
        iVideoViewCur = iVideoViewMax;
      }

      dtLastView = DateTime.Now;
      PlayerPrefs.SetInt("vCur", iVideoViewCur);
      PlayerPrefs.SetString("vTim", DateTime.Now.ToBinary().ToString());
      PlayerPrefs.Save();

      iShowMessageNextUpdate = 1;
    }

    if(0 < iShowMessageNextUpdate) {
      // Automagically hide progress window
      ClearMessages(false);
      Inventory kInven = GameObject.Find("/Inventory").GetComponent<Inventory>();
      // Show progress completion window
      switch(iShowMessageNextUpdate) {
      case 1:
        goMsgDefault.SetActive(true);
        break;
      case 2: // Video rewards a chest
        goMsgGotChest.SetActive(true);
        goBtnChest.SetActive(true);
        goBtnGold.SetActive(true);
        goMsgTimer.SetActive(false);
        PlayKaboom();
        // The reward is granted here rather than in the video callback, with the inventory display
        // refreshed right after.
        kInven.AddItem(TileId.Token_Reward, _iChestReward);
        scInvChests.ForceUpdate();
        break;
      case 3: // Video rewards gold
        goMsgGotGold.SetActive(true);
        goBtnChest.SetActive(true);
        goBtnGold.SetActive(true);
        goMsgTimer.SetActive(false);
        dtLastView = DateTime.Now;
        PlayKaboom();
        kInven.AddItem(TileId.Premium, _iGoldReward);
        scInvGold.ForceUpdate();
        break;
      case 4: // Video aborted by user (Yes, no reward)
        goMsgVideoAbort.SetActive(true);
        break;
      case 5: // Video unavailable
        goMsgNoVideo.SetActive(true);
        break;
      case 6: // Loading
        goMsgLoading.SetActive(true);
        break;
      case 7: // show timer
        goMsgTimer.SetActive(true);
        if(goBtnChest.GetComponent<JoystickNav>()==navCurrent ||
          goBtnGold.GetComponent<JoystickNav>()==navCurrent) {
          navCurrent.Deactivate();
          navCurrent = goBtnOffer.GetComponent<JoystickNav>();
          navCurrent.Activate();
        }
        break;
      case 8: // progress message
        goMsgOfferProg.SetActive(true);
        // Makes the offer check below run about 4 seconds later instead of waiting for the
        // 60-second cycle.
        fCheckForOfferRewardTimer = 4f;
        break;
      default:
        break;
      }

      iShowMessageNextUpdate = 0;

      // Set move state for video buttons
      if(1 > iVideoViewCur) {
        goBtnChest.SetActive(false);
        goBtnGold.SetActive(false);

        if(goBtnChest.GetComponent<JoystickNav>()==navCurrent ||
          goBtnGold.GetComponent<JoystickNav>()==navCurrent) {
          navCurrent.Deactivate();
          navCurrent = goBtnOffer.GetComponent<JoystickNav>();
          navCurrent.Activate();
        }
      }

    }

    // Always query for offer rewards
    fCheckForOfferRewardTimer -= Time.unscaledDeltaTime;
    if(0>fCheckForOfferRewardTimer) {
      // Reset query timer
      fCheckForOfferRewardTimer = 60f;
      navRememberLastControl = scVars.scLastActiveControl;
      if(scOfferConnect.CompleteOffers()) {
        iShowMessageNextUpdate = 1;
      }
    }
  }

  private void OnPanelOfferClose() {
    if(null!=navRememberLastControl) {
      navRememberLastControl.Activate();
    }
  }

    private void OnClosePopup(bool bStatus)
    {
        
    }

  /// <summary>
  /// Unsubscribes the back handler added in Start.
  /// </summary>
  void OnDestroy() {
    InputCtrl.backPressedEvent -= ActionBack;
  }
}
