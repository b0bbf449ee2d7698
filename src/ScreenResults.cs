/*
 * Shows the end-of-level results screen. SetStats receives the level outcome and fills the labels.
 * It grants one-time star-tier bonuses that are recorded in PlayerPrefs, records leaderboard and
 * achievement progress, and can show a world-unlock panel before the results panel. Update then
 * runs timed effects from the fields SetStats set: the star reveal, the score count-up, the bonus
 * sound and the wait after an ad request. Exits that go through ExitScreen store the destination
 * in _whereTo, disable input and fade to black. StartLoading then either moves on at once or arms
 * the wait that Update ends by calling MoveForward with that destination.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using Umeng;
public sealed class ScreenResults : ScreenBase
{
    public GameObject pnlResults;
    public GameObject pnlWorldUnlock;

    public UILabel Title;
    public UILabel Level;
    public UILabel Score;
    public UILabel HighScore;
    public UILabel HighScoreLabel;
    public UILabel NewHighScore;

    public UIWidget Stats;
    public UISprite Star1;
    public UISprite Star2;
    public UISprite Star3;
    public UISprite Next;

    public UILabel StarCount;
    public GameObject goStarGoldReward;

    public GameObject goButtonRestart;

    public GameObject goEventPrompt;
    public UILabel lbEventTitle;
    public UILabel lbEventTime;

    public GameObject goButtonGrid;

    public UILabel lbNewWorldName;
    public Transform trNewWorldFx;
    public UITexture txNewWorldImage;

    /// <summary>
    /// Seconds until the bonus reward sound plays; SetStats sets it to 3.25 only when a bonus is
    /// newly granted, and Update counts it down.
    /// </summary>
    private float fAudioDelay;
    /// <summary>
    /// Seconds until the explode sound plays while the world-unlock panel is up.
    /// </summary>
    private float fAudioTitleDelay;

    private bool _lastAvailableLevel = false;
    private bool _lastLevelInWorld = false;
    private bool _firstWin = false;

    /// <summary>
    /// Starts at 10 and is multiplied in SetStats by score/20, so the count-up gains about score/2
    /// per second and takes roughly two seconds whatever the score.
    /// </summary>
    private int scoreIncrement = 10;
    private int scoreTarget;
    private int scoreCurrent;

    public GameObject spBar1;//显示体力的背景框
    public GameObject spBar2;
    public GameObject Panel3Star;
    public GameObject GenPopupNew;
    //广告开关
    private bool _showInterstitial = false;
    /// <summary>
    /// While true, Update only runs the title-sound timer; the score, star, bonus-sound and post-ad
    /// timers stay paused until ActionHideNewWorld clears it.
    /// </summary>
    private bool _waitForWorldUnlockToEnd;
    /// <summary>
    /// Destination handed to MoveForward once the fade and any ad wait end; only ExitScreen sets
    /// it.
    /// </summary>
    private string _whereTo;

    private float fRateThisAppTimer = 1.0f;

    /// <summary>
    /// Number of stars still to reveal; Update shows them once _fStarStartTimer drops below zero,
    /// then zeroes this so the reveal runs once.
    /// </summary>
    private int _iTotalStars;
    private float _fStarStartTimer;

    /// <summary>
    /// Set by the first ActionNextLevel call so repeated taps start only one exit.
    /// </summary>
    private bool bLockInput;

    /// <summary>
    /// Seconds left, on unscaled time, before moving on to _whereTo after an ad request.
    /// </summary>
    private float fInterstitialTimeout;

    public GameObject goPanelEvent;
    public UILabel lbPanelEventTitle;
    public UILabel lbPanelEventMessage;

    public UILabel staminaCurrent;

    /// <summary>
    /// Static, so they outlive this screen instance; ActionNextLevel sets both together when the
    /// tutorial prefs match.
    /// </summary>
    public static bool isFourClick = false;
    public static bool isTeachStep = false;


    /// <summary>
    /// Hooks the back button to ActionLevelSelect, which OnDestroy removes. The stamina cap shown
    /// is 90 when "StaminaMax" holds 123 and 60 otherwise, e.g. 45 stamina reads "45/60".
    /// </summary>
    void Start()
    {
        _showInterstitial = false;

        InputCtrl.backPressedEvent += ActionLevelSelect;
        StarCount.text = GetController().StarsCollected.ToString() + "/" + GetController().StarsAvailable.ToString();
        // Half-second pause before the star reveal starts in Update.
        _fStarStartTimer = 0.5f;
        if (PlayerPrefs.GetInt("StaminaMax") == 123)
        {
            staminaCurrent.text = PlayerPrefs.GetInt("_Stamina") + "/90";
        }
        else
        {
            staminaCurrent.text = PlayerPrefs.GetInt("_Stamina") + "/60";
        }
    }

    public override void OnNetworkError(string reason, System.Action callback)
    {
    }




    void Update()
    {
        if (!_waitForWorldUnlockToEnd)
        {
            if (0.0f < fAudioDelay)
            {
                fAudioDelay -= Time.deltaTime;
                if (0.0f >= fAudioDelay)
                {
                    // Volume is read at play time so the current SFX setting applies.
                    goStarGoldReward.GetComponent<AudioSource>().volume = SoundManager.GetSfxVolume();//添加声音
                    goStarGoldReward.GetComponent<AudioSource>().Play();
                }
            }

            if (scoreCurrent < scoreTarget)
            {
                // Per-frame step is scoreIncrement times frame time, truncated: with
                // scoreIncrement 500 at 60 fps that is 8 per frame, and the floor of 1 keeps small
                // increments moving.
                int inc = (int)(scoreIncrement * Time.deltaTime);
                if (inc < 1) inc = 1;
                scoreCurrent += inc;
                // Clamp so the final step lands exactly on the target.
                if (scoreCurrent > scoreTarget) scoreCurrent = scoreTarget;
                Score.text = scoreCurrent.ToString("0,0");
            }

            // Set by StartLoading and cleared here at once, so the timeout starts once per
            // request.
            if (_showInterstitial)
            {
                _showInterstitial = false;
                fInterstitialTimeout = 3.0f;
                Debug.Log("SCREEN RESULTS AD REQUEST GOES HERE");
            }

            if (0.0f < fInterstitialTimeout)
            {
                // Unscaled time lets the wait finish even if Time.timeScale is zero.
                fInterstitialTimeout -= Time.unscaledDeltaTime;
                if (0.0f >= fInterstitialTimeout)
                {
                    InputCtrl.EnableInputs();
                    MoveForward(_whereTo);
                }
            }

            // All earned stars are activated in the same frame, but PlayDelayed staggers their
            // sounds at 0.9, 1.4 and 1.9 s so they sound in order. The splash plays only on the
            // highest earned star, e.g. 2 stars shows Star1 and Star2 with the splash on Star2.
            if (0 < _iTotalStars)
            {
                _fStarStartTimer -= Time.deltaTime;
                if (0.0f > _fStarStartTimer)
                {
                    if (2 < _iTotalStars)
                    {
                        Star3.gameObject.SetActive(true);
                        Star3.GetComponent<AudioSource>().volume = SoundManager.GetSfxVolume();
                        Star3.GetComponent<AudioSource>().PlayDelayed(1.9f);
                        if (3 == _iTotalStars)
                        {
                            Star3.transform.FindChild("ptStarSplash").GetComponent<ParticleSystem>().Play();
                        }
                    }

                    if (1 < _iTotalStars)
                    {
                        Star2.gameObject.SetActive(true);
                        Star2.GetComponent<AudioSource>().volume = SoundManager.GetSfxVolume();//添加声音
                        Star2.GetComponent<AudioSource>().PlayDelayed(1.4f);
                        if (2 == _iTotalStars)
                        {
                            Star2.transform.FindChild("ptStarSplash").GetComponent<ParticleSystem>().Play();
                        }
                    }

                    if (0 < _iTotalStars)
                    {
                        Star1.gameObject.SetActive(true);
                        Star1.GetComponent<AudioSource>().volume = SoundManager.GetSfxVolume();//添加声音

                        Star1.GetComponent<AudioSource>().PlayDelayed(0.9f);
                        if (1 == _iTotalStars)
                        {
                            Star1.transform.FindChild("ptStarSplash").GetComponent<ParticleSystem>().Play();
                        }
                    }

                    // Zeroing stops this block from repeating on later frames.
                    _iTotalStars = 0;
                }
            }
        }
        else
        {
            // Runs only while the unlock panel is up; the explode sound follows the thaw sound
            // played in SetStats by 0.5 s.
            if (0.0f < fAudioTitleDelay)
            {
                fAudioTitleDelay -= Time.deltaTime;
                if (0.0f >= fAudioTitleDelay)
                {
                    SoundManager.PlaySfx("DE_Default/SFX/DY_Explode");
                }
            }
        }
    }

    /// <summary>
    /// Sets the star count, score target and delays that Update counts down. It also reports the
    /// level finish through Umeng's GA class and, on both win and loss, ends by requesting an ad
    /// through AndroidManager.
    /// </summary>
    public void SetStats(CaveInfo cavedata, bool win, int level, int stars, int score, int highscore, int tokens, string newUnlock, bool lastAvailableLevel, bool lastLevelInWorld, bool firstWin)
    {

        Debug.Log("--------------！！--------Umeng------------------over-----------");
        GA.FinishLevel("level" + scVars.gameLevel);
        pnlResults.SetActive(false);
        pnlWorldUnlock.SetActive(false);

        goEventPrompt.SetActive(false);

        Inventory inven = GameObject.Find("/Inventory").GetComponent<Inventory>();

        int iToken = inven.GetItemCount(TileId.Token);
        iToken += inven.GetItemCount(TileId.Token_Reward);
        iToken += inven.GetItemCount(TileId.Token_Purchase);
        iToken += inven.GetItemCount(TileId.Token_Event);

        // These fields feed Update and UpdateAchievementsAndLeaderboards, which reads the fields
        // rather than its own matching parameters, so they must be set before that call.
        _iTotalStars = stars;
        _lastAvailableLevel = lastAvailableLevel;
        _lastLevelInWorld = lastLevelInWorld;
        _firstWin = firstWin;



        if (win)
        {
            // Stars start hidden at zero scale; Update activates them later.
            Star1.transform.localScale = Vector3.zero;
            Star2.transform.localScale = Vector3.zero;
            Star3.transform.localScale = Vector3.zero;

            Star1.gameObject.SetActive(false);
            Star2.gameObject.SetActive(false);
            Star3.gameObject.SetActive(false);

            string STR_message = "STR_GOOD";
            if (_iTotalStars == 3)
            {
                STR_message = "STR_PERFECT";

                // The key is "lc" + cave preview + level + tier, e.g. preview "forest", level 4,
                // tier 3 gives "lcforest43". Its presence means this tier's bonus was already
                // granted, so each tier pays out once per level.
                if (!PlayerPrefs.HasKey("lc" + cavedata.preview + level + "3"))
                {
                    Debug.Log("33333");
                    int ThreeStarReward = scVars.iThreeStarReward;
                    int ThreeStaminaReward = scVars.iThreeStaminaReward;
                    goStarGoldReward.SetActive(true);
                    goStarGoldReward.transform.FindChild("lbBonus").GetComponent<UILabel>().text = Localization.Get("STR_MISC_BONUS");
                    goStarGoldReward.transform.FindChild("lbCount").GetComponent<UILabel>().text = Localization.Get("STR_MISC_PLUS") + " " + ThreeStarReward.ToString();
                    inven.AddItem(TileId.Premium, ThreeStarReward);
                    // When the cave's "Vit" pref is 1, the stamina part is hidden and only the
                    // premium bonus shows, with the count label and bar shifted to fill the gap.
                    if (PlayerPrefs.GetInt(cavedata.name + "Vit") == 1)
                    {
                        Debug.Log("111111");
                        goStarGoldReward.transform.FindChild("lbCount").GetComponent<UILabel>().transform.localPosition = new Vector2(40, 0);
                        spBar2.transform.localPosition = new Vector2(150, 0);
                        spBar1.SetActive(false);
                    }
                    else
                    {
                        // Stamina is granted only if no other tier key exists for this level, so
                        // stamina is paid once per level across all tiers; both the inventory item
                        // and the "_Stamina" pref are raised.
                        if (!PlayerPrefs.HasKey("lc" + cavedata.preview + level + "2") && !PlayerPrefs.HasKey("lc" + cavedata.preview + level + "1"))
                        {

                            inven.AddItem(TileId.Stamina, ThreeStaminaReward);
                            goStarGoldReward.transform.FindChild("lbCount1").GetComponent<UILabel>().text = Localization.Get("STR_MISC_PLUS") + " " + ThreeStaminaReward.ToString();
                            PlayerPrefs.SetInt("_Stamina", PlayerPrefs.GetInt("_Stamina") + ThreeStaminaReward);
                        }
                        else
                        {
                            Panel3Star.SetActive(false);
                        }
                    }

                    PlayerPrefs.SetInt("lc" + cavedata.preview + level + "3", 1);
                    PlayerPrefs.Save();
                    // The reward sound comes 3.25 s later, after the star reveal has begun.
                    fAudioDelay = 3.25f;
                }
                else
                {
                    Panel3Star.SetActive(false);
                }

            }
            else if (_iTotalStars == 2)
            {
                STR_message = "STR_GREAT";

                // Two-star tier follows the same key scheme but grants only 4 stamina and no
                // premium currency, so spBar2 is hidden.
                if (!PlayerPrefs.HasKey("lc" + cavedata.preview + level + "2"))
                {
                    int TwoStaminaReward = 4;
                    goStarGoldReward.SetActive(true);
                    goStarGoldReward.transform.FindChild("lbBonus").GetComponent<UILabel>().text = Localization.Get("STR_MISC_BONUS");
                    spBar2.SetActive(false);
                    if (PlayerPrefs.GetInt(cavedata.name + "Vit") == 1)
                    {
                        spBar1.SetActive(false);
                    }
                    else
                    {
                        if (!PlayerPrefs.HasKey("lc" + cavedata.preview + level + "1") && !PlayerPrefs.HasKey("lc" + cavedata.preview + level + "3"))
                        {

                            inven.AddItem(TileId.Stamina, TwoStaminaReward);
                            goStarGoldReward.transform.FindChild("lbCount1").GetComponent<UILabel>().text = Localization.Get("STR_MISC_PLUS") + " " + TwoStaminaReward.ToString();
                            PlayerPrefs.SetInt("_Stamina", PlayerPrefs.GetInt("_Stamina") + TwoStaminaReward);
                            goStarGoldReward.transform.FindChild("lbCount1").GetComponent<UILabel>().transform.localPosition = new Vector2(40, 0);
                            spBar1.transform.localPosition = new Vector2(150, 0);
                        }
                        else
                        {
                            Panel3Star.SetActive(false);
                        }

                    }

                    PlayerPrefs.SetInt("lc" + cavedata.preview + level + "2", 1);
                    PlayerPrefs.Save();
                    fAudioDelay = 3.25f;
                }
                else
                {
                    Panel3Star.SetActive(false);
                }

            }
            else if (_iTotalStars == 1)
            {
                STR_message = "STR_AWESOME";

                // One-star tier grants 3 stamina under the same once-per-level rules.
                if (!PlayerPrefs.HasKey("lc" + cavedata.preview + level + "1"))
                {
                    int OneStaminaReward = 3;
                    goStarGoldReward.SetActive(true);
                    goStarGoldReward.transform.FindChild("lbBonus").GetComponent<UILabel>().text = Localization.Get("STR_MISC_BONUS");
                    spBar2.SetActive(false);
                    if (PlayerPrefs.GetInt(cavedata.name + "Vit") == 1)
                    {
                        spBar1.SetActive(false);
                    }
                    else
                    {
                        if (!PlayerPrefs.HasKey("lc" + cavedata.preview + level + "2") && !PlayerPrefs.HasKey("lc" + cavedata.preview + level + "3"))
                        {
                            inven.AddItem(TileId.Stamina, OneStaminaReward);
                            goStarGoldReward.transform.FindChild("lbCount1").GetComponent<UILabel>().text = Localization.Get("STR_MISC_PLUS") + " " + OneStaminaReward.ToString();
                            goStarGoldReward.transform.FindChild("lbCount1").GetComponent<UILabel>().transform.localPosition = new Vector2(40, 0);
                            spBar1.transform.localPosition = new Vector2(150, 0);

                            PlayerPrefs.SetInt("_Stamina", PlayerPrefs.GetInt("_Stamina") + OneStaminaReward);
                        }
                        else
                        {
                            Panel3Star.SetActive(false);
                        }
                    }

                    PlayerPrefs.SetInt("lc" + cavedata.preview + level + "1", 1);
                    PlayerPrefs.Save();
                    fAudioDelay = 3.25f;
                }
                else
                {
                    Panel3Star.SetActive(false);
                }

            }


            goStarGoldReward.GetComponent<AudioSource>().volume = SoundManager.GetSfxVolume();

            Star1.GetComponent<AudioSource>().volume = SoundManager.GetSfxVolume();
            Star2.GetComponent<AudioSource>().volume = SoundManager.GetSfxVolume();
            Star3.GetComponent<AudioSource>().volume = SoundManager.GetSfxVolume();

            Title.text = Localization.Get(STR_message);
            Level.text = scVars.sCurrentLevelName;

            Score.text = "0";

            scoreCurrent = 0;
            scoreTarget = score;
            // Example: score 1000 gives inc 50, so scoreIncrement becomes 10 × 50 = 500 per
            // second; a score under 20 truncates inc to 0 and the floor raises the increment to 1.
            float inc = scoreTarget / 20.0f;
            scoreIncrement *= (int)inc;
            if (scoreIncrement < 1) scoreIncrement = 1;

            // Ties count as a new high score; only a strictly higher stored score shows the old
            // value.
            if (score < highscore)
            {
                NewHighScore.gameObject.SetActive(false);
                HighScore.gameObject.SetActive(true);
                HighScoreLabel.gameObject.SetActive(true);
                HighScore.text = highscore.ToString("0,0");
            }
            else
            {
                NewHighScore.gameObject.SetActive(true);
                HighScore.gameObject.SetActive(false);
                HighScoreLabel.gameObject.SetActive(false);
            }

            // A null newUnlock means no world was unlocked by this result.
            if (newUnlock != null)
            {
                try
                {
                    lbNewWorldName.text = Localization.Get(newUnlock) + "\n" + Localization.Get("STR_RESULTS_WORLDAVAIL");
                    // MoveToLayer puts the whole effect hierarchy on the "3D UI" layer.
                    MoveToLayer(trNewWorldFx, LayerMask.NameToLayer("3D UI"));
                    WorldsInfo worlds = WorldsInfo.Load();
                    CaveInfo newWorld = worlds.GetCaveInfo(newUnlock);
                    // OnDestroy unloads the texture loaded here.
                    txNewWorldImage.mainTexture = (Texture2D)Resources.Load("Caves/UD/" + newWorld.preview, typeof(Texture2D));
                    pnlWorldUnlock.SetActive(true);
                    SoundManager.PlaySfx("DE_Default/SFX/BDAud_Thaw");
                    fAudioTitleDelay = 0.5f;
                    // The results panel stays hidden until ActionHideNewWorld swaps it in.
                    _waitForWorldUnlockToEnd = true;
                }
                catch (Exception e)
                {
                    // no asset for newUnlock
                    Debug.Log("Exception Thrown On Unlock " + e.ToString());
                    // If the lookup or load throws, the unlock wait is cleared so the results
                    // panel is shown directly below.
                    _waitForWorldUnlockToEnd = false;
                }
            }

            UpdateAchievementsAndLeaderboards(level, stars, score, highscore, tokens, newUnlock, lastAvailableLevel, lastLevelInWorld, firstWin);
        }
        else
        {
            // A loss only shows the out-of-time title and hides stats, stars and the next button;
            // it grants no bonus and makes no leaderboard update.
            Title.text = Localization.Get("STR_CONTINUE_OUT_OF_TIME");
            Stats.enabled = false;
            Next.gameObject.SetActive(false);
            Star1.enabled = false;
            Star2.enabled = false;
            Star3.enabled = false;
        }
        if (!_waitForWorldUnlockToEnd)
        {
            pnlResults.SetActive(true);
        }

        if (!scVars.bShowEvents)
        {
            goEventPrompt.SetActive(false);
        }

        AndroidManager.GetInstance().ShowAD_1();//显示广告

    }
    /// <summary>
    /// Recurses depth-first, so every descendant of root gets the layer, not just direct children.
    /// </summary>
    void MoveToLayer(Transform root, int layer)
    {
        root.gameObject.layer = layer;
        for (int i = 0; i < root.childCount; ++i)
        {
            MoveToLayer(root.GetChild(i), layer);
        }
    }

    /// <summary>
    /// Swaps the unlock panel for the results panel and resumes the paused Update timers.
    /// </summary>
    void ActionHideNewWorld()
    {
        pnlWorldUnlock.SetActive(false);
        pnlResults.SetActive(true);
        _waitForWorldUnlockToEnd = false;
    }

    /// <summary>
    /// The leaderboard score is updated on a first win or on a strictly higher score. Tokens add
    /// chests, and they also report an "Enemy8" event with the token amount when the task
    /// dictionary holds "Task8".
    /// </summary>
    void UpdateAchievementsAndLeaderboards(int level, int stars, int score, int highscore, int tokens, string newUnlock, bool lastAvailableLevel, bool lastLevelInWorld, bool firstWin)
    {
        if (_firstWin || score > highscore)
        {
            Leaderboards.UpdateScore();
        }
        if (tokens > 0)
        {
            Leaderboards.AddChests(tokens);
            Debug.Log(TaskManager.Instance.dictionary.ContainsKey("Task8"));
            if (TaskManager.Instance.dictionary.ContainsKey("Task8"))
            {

                Debug.Log("Results_Tokens" + tokens);
                TaskEventArgs args = new TaskEventArgs();
                args.id= "Enemy8";
                args.amount = tokens;
                MesManager.Instance.Check(args);
            }
        }
        // World completion counts only on the first win of the world's last level.
        if (_firstWin && _lastLevelInWorld)
        {
            Achievements.CompleteWorld(GetController().GetLevelFlow());
            Achievements.ShowBanner();
        }

    }

    //避免链接两次，先判断
    public void ActionNextLevel()
    {
        // Only "firstwin" differs: it is chosen when this was both the last available level and
        // the last in its world; every other case returns to "level".
        Debug.Log("=============ActionNextLevel==============");
        if (!bLockInput)
        {
            bLockInput = true;
            if (_lastAvailableLevel)
            {
                if (_lastLevelInWorld)
                {
                    ExitScreen("firstwin");
                }
                else
                {
                    ExitScreen("level");
                }
            }
            else
            {
                ExitScreen("level");
            }
        }

        // This check runs even when input is already locked; setting "Teach" to 666 keeps it from
        // firing again.
        if (PlayerPrefs.GetInt("OneGameSreen") == 1000 && PlayerPrefs.GetInt("WorldLevel") == 4 && PlayerPrefs.GetInt("Teach")==0)
        {
            PlayerPrefs.SetInt("Teach", 666);
            isFourClick = true;
            isTeachStep = true;//设置教学步骤开启
            Debug.Log("=====================isTeachStep====???????????");
        }
    }

    /// <summary>
    /// StartLoading runs as the fade callback while inputs are disabled; inputs come back only when
    /// the screen moves forward.
    /// </summary>
    public void ExitScreen(string whereTo)
    {
        _whereTo = whereTo;
        InputCtrl.DisableInputs();
        UIController.GetInstance().FadeToBlack(StartLoading);
    }

    /// <summary>
    /// An ad is due only if ads are not turned off, the cave is not "Tutorial" or the level is at
    /// least iAdvertMinLevl − 1 (e.g. min 3 lets tutorial level 2 qualify), and more than
    /// fAdvertMinTime has passed since fAdvertTimer.
    /// </summary>
    public void StartLoading()
    {
        bool bShowAd = false;

        if (false == StoreKitListener.TurnOffAds)
        {
            if (("Tutorial" != Controller.GetInstance().GetCave()) || (Controller.GetInstance().GetLevel() >= scVars.iAdvertMinLevl - 1))
            {
                if (scVars.fAdvertMinTime < (Time.timeSinceLevelLoad - scVars.fAdvertTimer))
                {
                    bShowAd = true;
                }
            }
        }

        if (false == bShowAd)
        {
            InputCtrl.EnableInputs();
            MoveForward(_whereTo);
        }
        else
        {
            // Update picks up _showInterstitial on its next frame and moves on after the 3 s
            // timeout.
            if (bShowAd)
            {
                _showInterstitial = true;
            }
        }
    }

    /// <summary>
    /// Same move as StartLoading's no-ad path, using the stored destination; the message is
    /// ignored.
    /// </summary>
    void CompleteAwardPopup(string sMsg)
    {
        InputCtrl.EnableInputs();
        MoveForward(_whereTo);
    }


    public void ActionEvents()
    {
        // Resets the "WorldSelectOffset" pref to 0 before exiting to the title destination.
        PlayerPrefs.SetFloat("WorldSelectOffset", 0);
        ExitScreen("title");
    }

    /// <summary>
    /// Closes the popup first so its window focus is popped before the exit starts.
    /// </summary>
    void ActionEnterEvent()
    {
        ActionCloseEventPopup();
        ActionEvents();
    }

    void ActionCloseEventPopup()
    {
        InputCtrl.PopWindowFocus(goPanelEvent.transform);
        goPanelEvent.SetActive(false);
    }

    public void ActionTitleScreen()
    {
        ExitScreen("title");
    }

    /// <summary>
    /// These direct MoveForward calls skip ExitScreen, so there is no fade, no input lock and no ad
    /// check.
    /// </summary>
    public void ActionOptions()
    {
        MoveForward("options");
    }

    public void ActionSpinner()
    {
        MoveForward("spinner");
    }

    public void ActionCharacter()
    {
        MoveForward("character");
    }

    public void ActionGacha()
    {
        MoveForward("gatcha");
    }

    public void ActionStore()
    {
        Debug.Log("-------------open------------------2-------------");
        MoveForward("store");
    }

    public void ActionStaminaStore()
    {
        MoveForward("stamina");
    }

    public void ActionStats()
    {
        MoveForward("stats");
    }
    /// <summary>
    /// A replay costs 5 stamina unless the current scene's "Vit" pref is 1, which makes it free.
    /// For example, 3 stamina with Vit 0 shows the popup and locked sound, and after 1 s ActionBack
    /// opens the stamina store.
    /// </summary>
    public void ActionReplayLevel()
    {

        if (PlayerPrefs.GetInt("_Stamina") >= 5 || PlayerPrefs.GetInt(scVars.sCurrentSceneName + "Vit") == 1)
        {
            if (PlayerPrefs.GetInt(scVars.sCurrentSceneName + "Vit") == 0)
            {
                ShowIentens._instance.MinusCurrentIntents(5);
            }
            else
            {
                ShowIentens._instance.MinusCurrentIntents(0);
            }

            ExitScreen("replay");
            // These keys are cleared only once the replay exit has started.
            PlayerPrefs.DeleteKey("FDJ");
            PlayerPrefs.DeleteKey("CompletedCooldown_Update");
        }
        else
        {
            GenPopupNew.SetActive(true);
            SoundManager.PlaySfx("UI/SFX/Locked");
            Invoke("ActionBack", 1);
        }
    }
    void ActionBack()
    {
        Debug.Log("-------------Finished--------------1000-----------");
        GenPopupNew.SetActive(false);
        MoveForward("stamina");
    }
    public void ActionLevelSelect()
    {
        ExitScreen("level");
    }

    /// <summary>
    /// Unsubscribing stops the static back event from calling into a destroyed screen, and the
    /// texture loaded in SetStats is released.
    /// </summary>
    void OnDestroy()
    {
        InputCtrl.backPressedEvent -= ActionLevelSelect;
        if (txNewWorldImage.mainTexture != null)
        {
            Resources.UnloadAsset(txNewWorldImage.mainTexture);
        }
        txNewWorldImage.mainTexture = null;
    }
}
