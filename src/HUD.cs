/*
 * Drives the in-race heads-up display. Each frame, Update writes the speed, drains the overtake
 * combo bar, despawns gold pickups that have reached the gold counter, and steps a small state
 * machine that shrinks the revive bar and then opens the settlement. FixedUpdate pulses the
 * remaining-time text while the game is running. GameOver chooses between an automatic crash
 * revive, the revive panel built by InnerGameOver, and ShowSettlement once the bike's lives are
 * used up; the revive buttons then call DelayReset to put the bike back. Pause and continue set
 * Time.timeScale to 0 and back to 1, and the resume countdown runs on real time. Several slide and
 * scale animations use boolean flags that iTween completion callbacks clear, so a new tween for
 * that element starts only after the previous one finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ClientCore;
using PathologicalGames;
using System;
using Ocean;
using UnityEngine.SceneManagement;
 
public class  HUD:WWindow
{
    /// <summary>
    /// Update reads this state. InnerGameOver sets ReviveTick while the revive bar shrinks. After 8
    /// seconds Update moves to ShowSettlement, and on the next frame it calls OnEnd and returns to
    /// Default.
    /// </summary>
    public enum HUDState
    {
        Default,
        ReviveTick,
        ShowSettlement  ,
    }
    /// <summary>
    /// Returns whatever TSingletonn&lt;HUD&gt;.Instance holds. Start separately registers this
    /// object with UIManager.instance.hud.
    /// </summary>
    public static HUD instance
    {
        get
        {
            return TSingletonn<HUD>.Instance;
        }
    }
    /// <summary>
    /// The revive/settlement state read by Update. The revive and end buttons put it back to
    /// Default, which stops the shrinking bar and cancels the pending automatic settlement.
    /// </summary>
    HUDState _stae;

    public GameObject guideOvertake;
    public UIBackground backGround;
    public Text txtSpeed;
    public Text txtTaskSpeed;
    public Text txtScore;//得分
    public Text txtOverTakeCount;//连续超车数
    public Slider sliderOverTakeTime;
    public Text txtTime;
    public RectTransform cursor;
    public Text txtSpeedTime;
    public Text txtOpposingTime;
    public GameObject progressBar;
    public Transform progressFlag;
    public Sprite flagOn;
    public Sprite flagOff;
    public Text txtExtraLabel;
    public Transform pausePanel;   
    public Transform gameOverPanel;

    public GameObject playVideoBtn;
    public Text txtDiamond;
    public UISettlement settlement;
    public Sprite[] crashSprites;//撞车特效
    public Sprite[] countDownSprites;//出发时倒计时特效
    public Image effect;
    public Image countDown;
    public GameObject speedTimeGO;
    public GameObject opposingTimeGo;
    public GameObject overTakeGo;
    public GameObject taskSpeedGO;
    public GameObject distanceGO;
    public GameObject remainTimeGO;
    public GameObject bestDistanceGO;
    public GameObject goldGO;
    public GameObject speedRearchGO;
    public GameObject levelInfoGO;

    public GameObject steerGO;//方向盘
    public GameObject questTipGo;
    public GameObject infoProgressGo;
    public GameObject windGo;
    public GameObject progressHeader;
    public UITweener rateGO;

    public Image reciprocalBar;
    public Text txtDistance;//公里数
    public Text txtBestDistance;
    public Text txtFloat;
    public Text txtAddScore;
    public Text txtAddCurLevelTime;
    public Text txtGold;
    public Text txtGameOverTitle;
    public Text txtGameOverLife;
    public Text txtLevelInfo;
    public Text txtQuestTip;
    public Text txtQuestTip2;
    public Text txtRateMes;

    /// <summary>
    /// Start fills in the slide endpoints for the speed-time, overtake and opposing-time panels.
    /// Each "B" vector is the panel's resting position. Each "E" vector keeps that panel's y and z
    /// but takes taskSpeedGO's x.
    /// </summary>
    Vector3 beginV3 = new Vector3(0f, 0f, 0f);
    Vector3 endV3 = new Vector3(0f, 0f, 0f);
    Vector3 overTakeBV3 = new Vector3(0f, 0f, 0f);
    Vector3 overTakeEV3 = new Vector3(0f, 0f, 0f);
    Vector3 opposingBV3 = new Vector3(0f, 0f, 0f);
    Vector3 opposingEV3 = new Vector3(0f, 0f, 0f);

    public Color textRedColor = new Color(1f, 0.176f, 0.176f);
    public Color textOrangeColor = new Color(1f, 0.702f, 0f);
    /// <summary>
    /// This is the peak scale of the remaining-time pulse in PrecessTime and of the per-second
    /// pulse toward red.
    /// </summary>
    Vector3 textScaleVec = new Vector3(1.2f, 1.2f, 1.0f);
    /// <summary>
    /// OnPause sets this and HidePausePanel clears it. While it is set, the countdown sound is
    /// muted, and BackToEntryScene uses it to decide whether the pause panel must be hidden.
    /// </summary>
    bool _isPanelPauseActive;
    private List<Image> _imgFlags = new List<Image>();
    /// <summary>
    /// This counts the 0.1-second ticks left in the fade of the added-time label.
    /// PlayAddCurLevelTimeFadeout sets it back to 10 when the fade ends.
    /// </summary>
    private int _fadeoutTime = 10;
    /// <summary>
    /// StartCountdownAndRun shows this value and then decrements it. HidePausePanel sets it back to
    /// 3 before each resume countdown.
    /// </summary>
    private int _countDownTime=3;
    /// <summary>
    /// Holds the gold effects spawned by PlayGoldEffect. Update despawns those that are still
    /// active once they get near the gold counter.
    /// </summary>
    private List<Transform> _goldTransList = new List<Transform>();
    public SpawnPool spawnPool;
    public GameObject touchMode;
    public GameObject tiltMode;
    public UINewBie uiNewBiew;
    public RectTransform endFlag;

    public RectTransform nativeAdPoint;


    /// <summary>
    /// The current combo length. PlayOverTakeCar sets it to 0 once the combo slider drains to zero.
    /// </summary>
    public int _overtakeCarCount;
    public GameObject strakeTop;
    public UIFloatNumberManager floatManager;
    public Camera hudCamera;

    public AudioSource goSound;
    void Start()
    {
       
        _totalOverTakeNum = 0;
        beginV3 = speedTimeGO.transform.position;
        endV3 = new Vector3(taskSpeedGO.transform.position.x, beginV3.y, beginV3.z);
        overTakeBV3 = overTakeGo.transform.position;
        // The begin x cancels out, so the target x equals taskSpeedGO's x. For example, a begin x
        // of 100 and a task x of 400 gives 100 + (400 - 100) = 400.
        overTakeEV3 = new Vector3(overTakeBV3.x + (taskSpeedGO.transform.position.x - overTakeBV3.x), overTakeBV3.y, overTakeBV3.z);
        opposingBV3 = opposingTimeGo.transform.position;
        opposingEV3 = new Vector3(opposingBV3.x + (taskSpeedGO.transform.position.x - opposingBV3.x), opposingBV3.y, opposingBV3.z);
      
        // Registers this HUD with UIManager. OnDestroy clears the reference again.
        UIManager.instance.hud = this;
       
        strakeTop.SetActive(false);
        // New players see neither control-mode hint and get no change handler. Everyone else sees
        // the hint for the current controller type, and it is re-evaluated whenever the type
        // changes.
        if(PlayerData.instance.newBie)
        {
            touchMode.SetActive(false);
            tiltMode.SetActive(false);
        }else
        {
            touchMode.SetActive(GameStateManager.controllerType == ControllerType.Touch);
            tiltMode.SetActive(GameStateManager.controllerType == ControllerType.GSensor);

            // Assigning the delegate replaces any earlier handler. OnDestroy sets it to null so
            // the callback does not reach destroyed UI objects.
            GameStateManager.onChangeControllerType = () =>
            {
                touchMode.SetActive(GameStateManager.controllerType == ControllerType.Touch);
                tiltMode.SetActive(GameStateManager.controllerType == ControllerType.GSensor);

            };
        }
       
    }
    void OnDestroy()
    {
        UIManager.instance.hud = null;
        GameStateManager.onChangeControllerType = null;
    }
    /// <summary>
    /// Makes the remaining-time text pulse once the level time drops below 10 seconds, and restores
    /// its normal look above that.
    /// </summary>
    void PrecessTime()
    {
        float counter = LevelManager.instance.time;
        if (counter < 10f)
        {

            int count = (int)counter;
            // The countdown volume rises as time runs out. At 9 s it is 2 × (1 − 0.9) = 0.2, and
            // from 5 s down it is capped at 1. The volume is 0 while the pause panel is open.
            SoundManger.instance.SetCountDownVolume(_isPanelPauseActive ? 0f : Mathf.Min(1f, 2f * (1f - counter * 0.1f)));
            // The direction alternates each second so the pulse stays continuous. In an even
            // second such as 6.99 down to 6.0, the fraction falls from 0.99 to 0, easing red to
            // orange and scale 1.2 to 1. In an odd second such as 5.99 down to 5.0, 1 − fraction
            // rises, easing orange back to red. At 6.3 the text is 30% of the way to red at scale
            // 1.06.
            if (count % 2 == 0)
            {
                txtTime.color = Color.Lerp(textOrangeColor, textRedColor, counter - count);
                txtTime.transform.localScale = Vector3.Lerp(new Vector3(1, 1, 1), textScaleVec, counter - count);
            }
            else
            {
                
                txtTime.color = Color.Lerp(textOrangeColor, textRedColor, 1-(counter - count));
                txtTime.transform.localScale = Vector3.Lerp(new Vector3(1, 1, 1), textScaleVec, 1 - (counter - count));
            }
        }
        else
        {
            // At 10 s or more the default scale and colour are restored. This is skipped while the
            // add/subtract scale tween is running, so that tween is not overridden.
            if (!playtimeAnimation)
            {
                txtTime.transform.localScale = new Vector3(1, 1, 1);
                txtTime.color = new Color(232f / 255f, 167f / 255f, 15f / 255f);
            }
        }
       
    }

    bool playtimeAnimation = false;
    /// <summary>
    /// Colours the time text green for a positive change and red for zero or a loss. The 0.3-second
    /// scale tween starts only if none is running, and PlayAddOrSubEnd clears the flag when it
    /// completes.
    /// </summary>
    public void PlayAddOrSubTime(float time)
    {
        if (time > 0)
        {
            txtTime.color = Color.green;
        }
        else
        {
            txtTime.color = Color.red;
        }
        if (!playtimeAnimation)  {
            iTween.ScaleTo(txtTime.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.3f,"oncomplete","PlayAddOrSubEnd","oncompletetarget",gameObject));
            playtimeAnimation = true;
        }
    }
    void PlayAddOrSubEnd()
    {
        playtimeAnimation = false;
    }
    void Update()
    {
        
            // The speed is rounded up to a whole km/h before it is displayed.
            txtSpeed.text = Mathf.CeilToInt(BikeControlEx.instance.speedKmh) + "";
      
        // Keeps the highest rounded speed seen in PlayerData.maxSpeed.
        if (Mathf.CeilToInt(BikeControlEx.instance.speedKmh) > PlayerData.instance.maxSpeed)
        {
            PlayerData.instance.maxSpeed = Mathf.CeilToInt(BikeControlEx.instance.speedKmh);
        }
        // Calling this with false every frame drains the combo slider without counting an
        // overtake.
        PlayOverTakeCar(false);
        for (int i=0;i< _goldTransList.Count;i++)
        {
            Transform goldTrans = _goldTransList[i];
            if (goldTrans.gameObject.activeSelf)
            {

                Vector3 position = goldTrans.position;
                // A gold effect is despawned once its y comes within 30 units below the gold
                // counter. Despawned entries become inactive, so the activeSelf check skips them
                // on later frames.
                if (position.y> goldGO.transform.position.y -30f)
                {
                    iTween.Stop(goldTrans.gameObject);
                    spawnPool.Despawn(goldTrans);
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Escape Level Scene");
            // Escape pauses the game except during the newbie tutorial.
            if (!PlayerData.instance.newBie)
            {
                OnPause();
            }
        }

        // Time.time is scaled, so the revive countdown also stops when timeScale is 0.
        if(_stae ==HUD.HUDState.ReviveTick)
        {
            float ticks = Time.time - _reviveStartTick;
            if (ticks < 5)
            {
                // Over the first 5 seconds the bar shrinks from 313 to 0 wide; at 2.5 s it is
                // 156.5. From 5 to 8 s it stays empty, and after 8 s the settlement is queued.
                float percent = ticks / 5;
                reciprocalBar.rectTransform.sizeDelta = Vector2.Lerp(new Vector2(313, 29), new Vector2(0, 29), percent);
            }
            else if (ticks > 8)
            {
                _stae = HUD.HUDState.ShowSettlement;
            }
        }else if(_stae == HUD.HUDState.ShowSettlement)
        {
            OnEnd();
            _stae = HUD.HUDState.Default;
        }
    }

    void FixedUpdate()
    {
        // The time pulse runs only while the game state is Running, so it stops during pause and
        // after game over.
        if (GameStateManager.state != GameState.Running)
        {
            return;
        }
        PrecessTime();

    }
    public void PlayGoSound()
    {
        // The sound plays only if sound is enabled and an AudioSource is assigned.
        if(GameStateManager.enableSound)
        {
            if(goSound != null)
            {
                goSound.Play();
            }
        }
    }
    /// <summary>
    /// Maps percent linearly from −endX to +endX. For example, with endX = 300 and percent = 0.25:
    /// −300 + 0.25 × 600 = −150. A percent of zero or less leaves the cursor where it is.
    /// </summary>
    public void UpdateCursor(float percent)
    {
        if (percent > 0)
        {
            Vector2 curPos = cursor.anchoredPosition;
            float endPosX = this.endFlag.anchoredPosition.x;
            cursor.anchoredPosition = new Vector2(-endPosX + percent * (endPosX * 2), curPos.y);
        }
    }
    /// <summary>
    /// Uses a fixed track from −349 to +349 (698 wide) at the cursor's current y. For example, 0.5
    /// maps to x = 0 and 1 maps to 349.
    /// </summary>
    private Vector3 Percent3Position(float percent)
    {
        Vector2 curPos = cursor.anchoredPosition;
        return new Vector3(-349 + percent * 698, curPos.y, 0);
    }
    /// <summary>
    /// Creates one flag under the progress bar for each stage position and tints every flag except
    /// the last one green. Each call appends to _imgFlags, and RefreshFlag later swaps their
    /// sprites.
    /// </summary>
    public void InitProgress(bool visible, List<float> stages = null)
    {
        progressBar.SetActive(visible);
        if (stages != null)
        {
            for (int i = 0; i < stages.Count; i++)
            {
                Transform flag = Instantiate(progressFlag);
                flag.SetParent(progressBar.transform);
                flag.GetComponent<RectTransform>().localPosition = this.Percent3Position(stages[i]);
                flag.GetComponent<RectTransform>().localScale = Vector3.one;
                if (i < stages.Count - 1)
                {
                    flag.GetComponent<Image>().color = Color.green;
                }
                _imgFlags.Add(flag.GetComponent<Image>());
            }
        }
    }

    public void ShowGuideOverTake()
    {
        Debug.Log("ShowGuideOverTake");
        guideOvertake.SetActive(true);
    }
    public void RefreshFlag(int stageIndex)
    {
        for (int i = 0; i < _imgFlags.Count; i++)
        {
            // Stages with an index below stageIndex show flagOn and the rest show flagOff.
            if (i < stageIndex)
            {
                _imgFlags[i].sprite = flagOn;
            }
            else
            {
                _imgFlags[i].sprite = flagOff;
            }

        }

        {
            Vector3 targetPosition;

            {
                // The label keeps its own x and z and rises to the y of txtExtraLabel.
                targetPosition = new Vector3(txtAddCurLevelTime.transform.position.x, txtExtraLabel.transform.position.y, txtAddCurLevelTime.transform.position.z);
            }


            txtAddCurLevelTime.gameObject.SetActive(true);
            // Shows the level's passTime as a bonus, for example "+ 20s". The label grows to 1.3
            // while it moves; the move's completion starts the fade.
            txtAddCurLevelTime.text = string.Format("+ {0}s", curLevel.passTime);
            iTween.ScaleTo(txtAddCurLevelTime.gameObject, iTween.Hash("scale", new Vector3(1.3f, 1.3f, 1.3f), "time", 1f));
            iTween.MoveTo(txtAddCurLevelTime.gameObject, iTween.Hash("position", targetPosition, "time", 1f, "oncomplete", "PlayAddCurLevelTimeEnd", "oncompletetarget", gameObject));
        }
    }
    public void PlayAddCurLevelTimeEnd()
    {
        // Starts the fade with no delay and repeats it every 0.1 s of scaled time until
        // PlayAddCurLevelTimeFadeout cancels it.
        InvokeRepeating("PlayAddCurLevelTimeFadeout", 0, 0.1f);
    }
    public void PlayAddCurLevelTimeFadeout()
    {
        // With _fadeoutTime starting at 10, the first nine ticks each lower the alpha by 0.1. The
        // tenth tick hides the label, moves it 200 down and cancels the repeat.
        _fadeoutTime--;
        if (_fadeoutTime == 0)
        {
            txtAddCurLevelTime.gameObject.SetActive(false);
            txtAddCurLevelTime.transform.position = new Vector3(this.txtAddCurLevelTime.transform.position.x, this.txtAddCurLevelTime.transform.position.y - 200, this.txtAddCurLevelTime.transform.position.z);
            // Scale and alpha are restored so the next RefreshFlag starts from a fully visible
            // label of normal size.
            txtAddCurLevelTime.transform.localScale = new Vector3(1, 1, 1);
            CancelInvoke("PlayAddCurLevelTimeFadeout");
            _fadeoutTime = 10;
            Color colorNew = txtAddCurLevelTime.GetComponent<Text>().color;
            colorNew.a = 1;
            txtAddCurLevelTime.GetComponent<Text>().color = colorNew;
        }
        else
        {
            Color color = txtAddCurLevelTime.GetComponent<Text>().color;
            color.a = Mathf.MoveTowards(color.a, 0, 0.1f);
            txtAddCurLevelTime.GetComponent<Text>().color = color;
        }
    }
    public void ShowExtraInfo(bool visible, string content)
    {
        txtExtraLabel.gameObject.SetActive(visible);
        txtExtraLabel.text = content;
    }
    public void ShowTaskSpeed(bool visible, int taskSpeed)
    {
        taskSpeedGO.SetActive(visible);
        txtTaskSpeed.text = taskSpeed + "KM/H";
    }
    bool HighSpeedAnimation = false;
    /// <summary>
    /// When isRearchSpeed is true, only visibility changes. Otherwise the panel slides to endV3
    /// while speedTime is positive and back to beginV3 when it is not, and only one slide runs at a
    /// time.
    /// </summary>
    public void ShowSpeedTime(bool visible, float speedTime,bool isRearchSpeed = false)
    {

        if(isRearchSpeed)
        {
            speedTimeGO.SetActive(visible);
        }
        else
        {
            if (!HighSpeedAnimation)
            {
                if (speedTime > 0)
                {

                    // The tween length is tied to the current frame time. At 60 fps it is about
                    // 50/60 ≈ 0.83 s.
                    iTween.MoveTo(speedTimeGO.gameObject, iTween.Hash("position", endV3, "time", Time.deltaTime * 50, "oncomplete", "ShowSpeedTimeEnd", "oncompletetarget", gameObject));
                    HighSpeedAnimation = true;
                }
                else
                {
                    iTween.MoveTo(speedTimeGO.gameObject, iTween.Hash("position", beginV3, "time", Time.deltaTime * 50, "oncomplete", "ShowSpeedTimeEnd", "oncompletetarget", gameObject));
                    HighSpeedAnimation = true;
                }
            }
        }
        speedTimeGO.SetActive(visible);
        // Rounded to one decimal place, for example 3.46 becomes "3.5".
        txtSpeedTime.text = Math.Round(speedTime, 1) + "";
        speedRearchGO.SetActive(isRearchSpeed);
       
    }
    bool OpposingAnimation = false;
    /// <summary>
    /// Works like ShowSpeedTime but always stays visible: the panel slides out while opposingTime
    /// is positive and back otherwise, guarded by OpposingAnimation.
    /// </summary>
    public void ShowOpposingTime(float opposingTime)
    {
        if (!OpposingAnimation)
        {
            if (opposingTime > 0)
            {

                iTween.MoveTo(opposingTimeGo.gameObject, iTween.Hash("position", opposingEV3, "time", Time.deltaTime * 50, "oncomplete", "ShowOpposingTimeEnd", "oncompletetarget", gameObject));
                OpposingAnimation = true;
            }
            else
            {
                iTween.MoveTo(opposingTimeGo.gameObject, iTween.Hash("position", opposingBV3, "time", Time.deltaTime * 50, "oncomplete", "ShowOpposingTimeEnd", "oncompletetarget", gameObject));
                OpposingAnimation = true;
            }
        }
        txtOpposingTime.text = Math.Round(opposingTime, 1) + "";
    }

    public void ShowOpposingTimeEnd()
    {
        OpposingAnimation = false;
    }
    public void ShowSpeedTimeEnd()
    {
        HighSpeedAnimation = false;
    }
   
    public void ShowDistance(bool visible, float distance)
    {
        distanceGO.SetActive(visible);
        // Distance is shown with two decimal places.
        txtDistance.text = Math.Round(distance, 2) + ""; ;
    }
    public void ShowScoer(float scoer)
    {
        // The cast truncates toward zero, so 99.9 shows as "99".
        txtScore.text = (int)scoer + "";
    }
    public void ShowRemainTime(bool visible, float leftTime)
    {
        remainTimeGO.SetActive(visible);
        // "F1" formats with one decimal using the current culture's separator, for example 9.46
        // becomes "9.5".
        txtTime.text = string.Format("{0:F1}", leftTime);
    }
    public void ShowBestDistance(bool visible, float bestDistance)
    {
        bestDistanceGO.SetActive(visible);
        txtBestDistance.text = bestDistance + " KM";
    }
    public void ShowLevelInfo(bool visible, int level)
    {
        levelInfoGO.SetActive(visible);
        txtLevelInfo.text = level.ToString();
    }
    public void ShowProgressPanel()
    {
        LevelInfo levelInfo = LevelManager.instance.curLevel;
        // The progress info panel appears for all level types except Endless and TimeTrial.
        if (curLevel.levelType != LevelType.Endless && curLevel.levelType != LevelType.TimeTrial)
        {
            infoProgressGo.SetActive(true);
        }

        // For level groups above 15, when a banner ad is available, the progress header is hidden
        // and a top banner is shown in its place.
        if(levelInfo.group > 15)
        {
            if(AdManager.instance.curAd.HasBanner())
            {
                progressHeader.SetActive(false);
                AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP, AlneNorAd.PAGE_MAIN);
            }
        }
    }
    public void ShowQuestTip()
    {
        questTipGo.SetActive(true);
        // The tip stays for 6 seconds, plays its Hide trigger, and after 1 more second the
        // progress panel is shown. Both waits use scaled time.
        StartCoroutine(OnHideQuestTip());
    }
    private IEnumerator OnHideQuestTip()
    {
        Debug.Log("OnHideQuestTip");
        yield return new WaitForSeconds(6);
        questTipGo.GetComponent<AnimationTools>().Trigger("Hide");
        yield return new WaitForSeconds(1);
        ShowProgressPanel();
    }

    [ComBind]
    public void OnPause()
    {
            // Passes id 2 to a static native Android helper call before pausing.
            int id = 2;

            AndroidJavaObject myUtils = new AndroidJavaObject("com.garrara.caichedazz.nearme.gamecenter.MyUtils");
            myUtils.CallStatic("adkaiguankongzhi", new object[] { id });

        // The guard makes a second pause do nothing. Setting the state to Finished also stops
        // logic that requires Running, such as the time pulse. StartCountdownAndRun later sets
        // Running again.
        if (GameStateManager.state != GameState.Finished)
        {
            SoundManger.instance.PlayCountDownSound(false);
            AdManager.instance.ShowInterstital(AlneNorAd.PAGE_PAUSE);
            AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP, AlneNorAd.PAGE_PAUSE);
            ShowNative();       
            // This freezes scaled time; HidePausePanel sets it back to 1.
            Time.timeScale = 0;
            pausePanel.gameObject.SetActive(true);
            _isPanelPauseActive = true;
            GameStateManager.state = GameState.Finished;
        }
    }
    public void ShowNative()
    {
        Debug.Log("ShowNative");
    }
    public void OnPauseShown()
    {

    }
    [ComBind]
    public void BackToEntryScene()
    {
        PlayerData.instance.UseFreeBike = false;
        if (PlayerData.instance.onLuckyTask)
        {
            PlayerData.instance.onLuckyTask = false;
            PlayerData.instance.luckyTaskTime = DateTime.UtcNow.AddHours(4);
            PlayerData.instance.luckyLevelId = 0;
            PlayerData.instance.luckyMotorId = 0;
            PlayerData.instance.luckyMultiple = 1;
        }
        // HidePausePanel sets Time.timeScale back to 1. The time scale is global and carries over
        // scene loads, so this has to happen before the new scene loads.
        if (_isPanelPauseActive)
        {
            HidePausePanel();
        }
        UIController.controlState = UIControlState.Main;
        AdManager.instance.curAd.HideBanner();
        AdManager.instance.curAd.HideNative();
        SceneManager.LoadScene("StartGarage");
    }
    [ComBind]
    public void OnContinue()
    {
        int id = 2;

        AndroidJavaObject myUtils = new AndroidJavaObject("com.garrara.caichedazz.nearme.gamecenter.MyUtils");
        myUtils.CallStatic("adkaiguankongzhi", new object[] { id });
        HidePausePanel();
        // HidePausePanel has already set the time scale to 1 and the counter to 3. The countdown
        // then waits 1 real second per step.
        StartCoroutine(StartCountdownAndRun(1, true));
    }
    public void HidePausePanel()
    {
        AdManager.instance.curAd.HideNative();
        LevelInfo levelInfo = LevelManager.instance.curLevel;
        // Groups of 15 or below have their banner hidden here. Higher groups keep the top banner
        // that ShowProgressPanel shows.
        if (levelInfo.group <= 15)
        {
            AdManager.instance.curAd.HideBanner();
        }

        pausePanel.GetComponent<AnimationTools>().Trigger("Hide");
        Time.timeScale = 1;
        _isPanelPauseActive = false;
        _countDownTime = 3;
    }
    /// <summary>
    /// Starting from 3, ShowCountDown receives 3, 2, 1 and 0, each followed by one wait. It then
    /// receives −1, after which the game is set Running. That makes four waits before play resumes.
    /// </summary>
    private IEnumerator StartCountdownAndRun(float waitTime, bool ignoreTimeScale)
    {
        while (true)
        {
            LevelManager.instance.ShowCountDown(_countDownTime);
            if (_countDownTime < 0)
            {
                Time.timeScale = 1;
                GameStateManager.state = GameState.Running;
                yield break;
            }
            else
            {
                _countDownTime--;
                if (ignoreTimeScale)
                {
                    // Polling realtimeSinceStartup keeps the wait working even when Time.timeScale
                    // is 0.
                    float startTime = Time.realtimeSinceStartup;
                    while (Time.realtimeSinceStartup < startTime + waitTime) yield return null;
                }
                else yield return new WaitForSeconds(waitTime);
            }
        }
    }

    void OnApplicationPause(bool isPause)
    {
        // Only a running game is paused when the app goes to the background, so menus and finished
        // levels are left as they are.
        if (isPause
            && GameStateManager.state == GameState.Running)
        {
            OnPause();
        }
        // When the app comes back to the foreground, the banner and native ads are hidden.
        if (!isPause)
        {
                AdManager.instance.curAd.HideBanner();
                AdManager.instance.curAd.HideNative();
        }
    }
    public void GameOver(bool crash = false)
    {
        Debug.Log("GameOverGameOverGameOverGameOver");
        {
           
            AndroidJavaClass interstitialActivity = new AndroidJavaClass("com.privivia.ads.InterstitialActivity");
            interstitialActivity.CallStatic("loadInterstitialAd", new object[] { "GameOver" });//播放插屏广告
        }
      


        {
            int id = 2;

            AndroidJavaObject myUtils = new AndroidJavaObject("com.garrara.caichedazz.nearme.gamecenter.MyUtils");
            myUtils.CallStatic("adkaiguankongzhi", new object[] { id });

            AndroidJavaObject bannerUtils = new AndroidJavaObject("com.garrara.caichedazz.nearme.gamecenter.MyUtils");
            bannerUtils.CallStatic("shoubanner11");


        }
        // A crash in any level other than Endless triggers CrashRevive automatically, without
        // touching reviveCount or the revive panel.
        if (crash && curLevel.levelType != LevelType.Endless)
        {
            StartCoroutine(CrashRevive());
        }
        else
        {
            ShowWind(false);
            int life;
            // Lives are the base life of the bike in use plus addMotorLife. The bike is chosen in
            // this order: newbie, free, lucky-task, then current. InnerGameOver repeats the same
            // order.
            if (PlayerData.instance.newBie || PlayerData.instance.newBieBuyMotor)
            {
                life = VehicleManager.instance.GetNewBieVehicleInfo().life + PlayerData.instance.addMotorLife;
            }
            else
            {
                if (PlayerData.instance.UseFreeBike)
                {
                    life = VehicleManager.instance.GetFreeVehicleInfo().life + PlayerData.instance.addMotorLife;
                }
                else
                {
                    if (PlayerData.instance.onLuckyTask)
                    {
                        life = VehicleManager.instance.GetVehicleInfo(PlayerData.instance.luckyMotorId).life + PlayerData.instance.addMotorLife;
                    }
                    else
                    {
                        life = BikeControlEx.instance._curVehicleCfg.life + PlayerData.instance.addMotorLife;
                    }
                }
            }

            // For example, a base of 3 plus an addMotorLife of 1 gives 4 lives. A reviveCount of 4
            // then goes straight to a lost settlement.
            if (PlayerData.instance.reviveCount >= life)
            {
                 StartCoroutine(ShowSettlement(false));


            }
            else
            {
                if (curLevel.levelType != LevelType.LimitSpeed)
                {
                    _reviveTime = 5f;
                    StartCoroutine(InnerGameOver(crash));
                }
                else
                {
                    // In LimitSpeed levels, a bike that has already covered the level distance
                    // goes to the settlement instead of being offered a revive.
                    if (BikeControlEx.instance.position.z >= curLevel.distance)
                    {
                        StartCoroutine(ShowSettlement(false));
                    }
                    else
                    {
                        _reviveTime = 5f;
                        StartCoroutine(InnerGameOver(crash));
                    }
                }
            }
        }


    }

    /// <summary>
    /// InnerGameOver records _reviveStartTick, which Update uses to time the revive bar. It also
    /// records _curmoveSpeed, which DelayReset passes to the bike reset so a revived bike keeps its
    /// speed.
    /// </summary>
    int _nativeAdPointY;
    int _reviveCount;
    float _reviveStartTick;
    float _reviveTime;
    float _curmoveSpeed;

    private IEnumerator InnerGameOver(bool crash)
    {
        Debug.Log("InnerGameOver");
        // After a crash the panel waits 1 second; otherwise it waits one frame.
        if (crash)
        {
            yield return new WaitForSeconds(1f);
        }
        else
        {
            yield return null;
        }
        effect.gameObject.SetActive(false);
        // The diamond price is 2n + 1, where n is the number of diamond revives already used. That
        // gives 1, 3, 5 and so on; BuyDiamond uses the same formula.
        txtDiamond.text = (PlayerData.instance.diamodReviveCount * 2 + 1) + "";
        // The video button appears only when a video ad is ready and the player has not bought
        // no-ads.
        playVideoBtn.SetActive(AdManager.instance.curAd.HasVideo(AlneNorAd.PAGE_MAIN) && (!PlayerData.instance.noAds));

        gameOverPanel.gameObject.SetActive(true);
        _curmoveSpeed = BikeControlEx.instance.GetCurMoveSpeed(txtSpeed.text);
        // The title is one of two localized texts, depending on whether the game ended by a crash.
        this.txtGameOverTitle.text = !crash ? Language.instance.GetText(22) : Language.instance.GetText(50);
        int lefeNum = 0;
        if (PlayerData.instance.newBie || PlayerData.instance.newBieBuyMotor)
        {
            lefeNum = VehicleManager.instance.GetNewBieVehicleInfo().life + PlayerData.instance.addMotorLife - PlayerData.instance.reviveCount;
        }
        else
        {
            if (PlayerData.instance.UseFreeBike)
            {
                lefeNum = VehicleManager.instance.GetFreeVehicleInfo().life + PlayerData.instance.addMotorLife - PlayerData.instance.reviveCount;
            }
            else
            {
                if (PlayerData.instance.onLuckyTask)
                {
                    lefeNum = VehicleManager.instance.GetVehicleInfo(PlayerData.instance.luckyMotorId).life + PlayerData.instance.addMotorLife - PlayerData.instance.reviveCount;
                }
                else
                {
                    lefeNum = BikeControlEx.instance._curVehicleCfg.life + PlayerData.instance.addMotorLife - PlayerData.instance.reviveCount;
                }
            }
        }
        this.txtGameOverLife.text = lefeNum + "";
        // Starting ReviveTick here is what makes Update shrink the revive bar and auto-settle
        // after 8 seconds.
        _reviveStartTick = Time.time;
        _stae = HUD.HUDState.ReviveTick;
    }
    [ComBind]
    public void OnPlayVideo()
    {
        int id = 1;

        AndroidJavaObject myUtils = new AndroidJavaObject("com.garrara.caichedazz.nearme.gamecenter.MyUtils");
        myUtils.CallStatic("adkaiguankongzhi", new object[] { id });

        Debug.Log("OnPlayVideoHUD,123456");

        // If the settlement is already queued, the revive is refused.
        if(_stae == HUD.HUDState.ShowSettlement)
        {
            Debug.Log("OnPlayVideoHUD,1234567");
            return;
        }
        _stae = HUD.HUDState.Default;

        StopCoroutine(InnerGameOver(BikeControlEx.instance.crash));
        gameOverPanel.GetComponent<AnimationTools>().Trigger("Hide");
        Debug.Log("OnPlayVideoHUD,12345678");
        // The revive counters are incremented only when mfy1 is true. The bike is reset afterwards
        // either way.
        if (new MyTween().mfy1)
        {
            PlayerData.instance.totalContinues++;
            PlayerData.instance.reviveCount++;
        }

        _reviveTime = 0;
        StartCoroutine(DelayReset(_curmoveSpeed));
    }
    [ComBind]
    public void OnPlayDiamond()
    {
        if (_stae == HUD.HUDState.ShowSettlement)
        {
            return;
        }
        // Putting the state back to Default first stops the countdown. The panel then cannot
        // auto-settle while a diamond purchase is in progress.
        _stae = HUD.HUDState.Default;
        BuyDiamond();
    }
    public void BuyDiamond()
    {
        Debug.Log("BuyDiamond HUD");
        AndroidJavaObject myUtils = new AndroidJavaObject("com.garrara.caichedazz.nearme.gamecenter.MyUtils");
        myUtils.CallStatic("adkaiguankongzhi", new object[] { 1 });
        // For example, after one diamond revive the cost is 3. With 5 diamonds the player pays 3,
        // and the next revive will cost 5.
        if (PlayerData.instance.diamond >= (PlayerData.instance.diamodReviveCount * 2 + 1))
        {
            PlayerData.instance.hudIsBuyingDiamond = false;
            PlayerData.instance.diamond -= PlayerData.instance.diamodReviveCount * 2 + 1;
            PlayerData.instance.totalContinues++;
            PlayerData.instance.reviveCount++;
            PlayerData.instance.diamodReviveCount++;
            _reviveTime = 0;
            StopCoroutine(InnerGameOver(BikeControlEx.instance.crash));
            gameOverPanel.GetComponent<AnimationTools>().Trigger("Hide");
            StartCoroutine(DelayReset(_curmoveSpeed));
        }
        else
        {
            PlayerData.instance.hudIsBuyingDiamond = true;
            // The shortfall drives the purchase choice. For example, a cost of 3 with 1 diamond
            // held asks for 2. hudIsBuyingDiamond records that the purchase came from the HUD.
            int needNumber = PlayerData.instance.diamodReviveCount * 2 + 1 - PlayerData.instance.diamond;
            IapInfo iapInfo = IapManager.instance.GetIapInfoWithNeedDiamond(needNumber);
            IapManager.instance.InPurchasing(iapInfo);
        }

    }
    [ComBind]
    public void OnEnd()//结算
    {
         Debug.Log("HUD,OnEnd,WWindow");
        // Returns to Default and shows the settlement as a loss.
        _stae = HUD.HUDState.Default;
        gameOverPanel.GetComponent<AnimationTools>().Trigger("Hide");
        StartCoroutine(ShowSettlement(false));
    }
    public void OnReset()
    {
        PlayerData.instance.UseFreeBike = false;
        // During a lucky task, this clears the free-bike flag and returns without resetting the
        // level.
        if (PlayerData.instance.onLuckyTask)
        {
            return;
        }
        HidePausePanel();
        LevelManager.instance.ResetLevel();

    }
    public LevelInfo curLevel
    {
        get
        {
            return LevelManager.instance.curLevel;
        }

    }

    /// <summary>
    /// Every call in this class passes false, so levels in the default case receive no prize
    /// through this path.
    /// </summary>
    private IEnumerator ShowSettlement(bool bWin)
    {
        AndroidJavaObject myUtils = new AndroidJavaObject("com.garrara.caichedazz.nearme.gamecenter.MyUtils");
        myUtils.CallStatic("shoubanner11");

        _rating = false;
        yield return new WaitForSeconds(1);
        int addBonus = 0;
        switch (curLevel.levelType)
        {
            case LevelType.Gold:
                addBonus = LevelManager.instance.goldCollection;
                break;
            case LevelType.Endless:
            case LevelType.TimeTrial:
                // Endless and TimeTrial pay 100 per kilometre, truncated. For example, a posZ of
                // 2550 is 2.55 km, which pays 255.
                addBonus = (int)(BikeControlEx.instance.posZ / 1000 * 100);
                break;
            default:
                addBonus = bWin ? curLevel.prize : 0;
                break;
        }

        // Distance is passed in kilometres (posZ / 1000), together with the level totals and the
        // overtake count from this HUD.
        settlement.Show(bWin, addBonus, BikeControlEx.instance.posZ /1000, LevelManager.instance.totalTime, _totalOverTakeNum, LevelManager.instance._totalSpeedTime, LevelManager.instance._totalOppositeDirectionTime,LevelManager.instance.totalScore);

    }
    /// <summary>
    /// Resets the camera at once, then after 1 second puts the bike back. Outside Endless, the bike
    /// keeps its saved speed and the level gains 15 seconds; Endless uses Reset(8) and adds no
    /// time.
    /// </summary>
    IEnumerator DelayReset(float curmoveSpeed)
    {
        BikeControlEx.instance.ResetCamera();
        yield return new WaitForSeconds(1f);
        if (this.curLevel.levelType != LevelType.Endless)
        {
            BikeControlEx.instance.Reset(curmoveSpeed);
            LevelManager.instance.AddTime(15);
        }
        else
        {
            BikeControlEx.instance.Reset(8);
        }
    }
    /// <summary>
    /// A crash revive costs 3 seconds of level time instead of a life. The bike is reset with
    /// Reset(8) after 3.2 seconds.
    /// </summary>
    IEnumerator CrashRevive()
    {
        yield return new WaitForSeconds(3.2f);
        effect.gameObject.SetActive(false);
        ShowWind(false);
        LevelManager.instance.AddTime(-3);
        BikeControlEx.instance.Reset(8);
    }

    /// <summary>
    /// The total overtakes in this run, reported by ShowSettlement. Start sets it to 0.
    /// </summary>
    public int _totalOverTakeNum;
    public void PlayCrashEffect()
    {
        effect.gameObject.SetActive(true);
        // Random.Range with int bounds excludes the upper bound, so the index stays within
        // crashSprites. The array must not be empty.
        int index = UnityEngine.Random.Range(0, crashSprites.Length);
        effect.sprite = crashSprites[index];
    }

    bool OverTakeAnimation = false;
    public void PlayOverTakeCar(bool overtake)
    {
        // A real overtake extends the combo, refills the slider and scores the combo length.
        if (overtake)
        {
            _overtakeCarCount++;
            _totalOverTakeNum++;
            sliderOverTakeTime.value = 1;
            LevelManager.instance.AddOverTakeScore(_overtakeCarCount);
        }

        txtOverTakeCount.text= "Combo  X  "+ _overtakeCarCount; 
        // The slider loses deltaTime / 5 on each call. With one call per frame from Update, a full
        // slider empties in about 5 seconds, and then the combo ends.
        sliderOverTakeTime.value = Mathf.MoveTowards(sliderOverTakeTime.value, 0, Time.deltaTime / 5);
        if (sliderOverTakeTime.value == 0)
        {
            _overtakeCarCount = 0;
        }
        if (!OverTakeAnimation)
        {
            // The combo panel slides out once the combo reaches 2 and slides back when it falls to
            // 1 or 0.
            if(_overtakeCarCount>1)
            {
                iTween.MoveTo(overTakeGo.gameObject, iTween.Hash("position", overTakeEV3, "time", Time.deltaTime *50, "oncomplete", "PlayOverTakeCarEnd", "oncompletetarget", gameObject));
                OverTakeAnimation = true;
            }
            else
            {
                iTween.MoveTo(overTakeGo.gameObject, iTween.Hash("position", overTakeBV3, "time", Time.deltaTime * 50, "oncomplete", "PlayOverTakeCarEnd", "oncompletetarget", gameObject));
                OverTakeAnimation = true;
            }
            
        }
    }

    public void PlayOverTakeCarEnd()
    {
        OverTakeAnimation = false;
    }
    public void PlayFloatEffect(bool isRight)
    {
        SoundManger.instance.PlayOvertakeSound();
        string text = string.Empty;
        if (curLevel.levelType != LevelType.Endless)
        {
            // Outside Endless, every fifth combo step adds 2 seconds and the other steps add 0.1.
            // In Endless no time is added; the text shows the combo × 100, capped at
            // _maxOvertakeScore.
            if(_overtakeCarCount%5==0)
            {
                text = "+ 2s";
                LevelManager.instance.AddTime(2f);

            }
            else
            {
                text = "+ 0.1s";
                LevelManager.instance.AddTime(0.1f);
            }
           
        }
        else
        {
            text = "+ " + Mathf.Min(LevelManager.instance._maxOvertakeScore, _overtakeCarCount * 100f);
        }
        // isRight places the text at 40% of the screen width and otherwise at 60%, at 40% of the
        // height.
        Vector3 screenPos = new Vector3(isRight ? Screen.width * 0.4f : Screen.width * 0.6f, 0.4f * Screen.height, 0);
        Debug.Log("screenPos:" + screenPos);
        screenPos.z = 0;
        floatManager.ShowDamage(screenPos, text);
    }

    public void PlayGoldEffect(Vector3 startPoint)
    {
        Debug.Log("PlayGoldEffect");
        // The spawned effect tweens to the gold counter over 2 seconds; Update despawns it on
        // arrival. The counter text pulses to 1.5, and ScaleComplete snaps it back to 1.
        Transform trans = spawnPool.Spawn("GoldEffect", startPoint, Quaternion.identity);
        trans.position = startPoint;
        Hashtable tweenArgs = new Hashtable();
        tweenArgs.Add("position", goldGO.transform.position);
        tweenArgs.Add("time", 2f);
        iTween.MoveTo(trans.gameObject, tweenArgs);
        _goldTransList.Add(trans);
        txtGold.text = LevelManager.instance.goldCollection + "";
        tweenArgs.Clear();
        tweenArgs.Add("scale", new Vector3(1.5f, 1.5f, 1.5f));
        tweenArgs.Add("time", 1.5f);
        tweenArgs.Add("oncompletetarget", gameObject);
        tweenArgs.Add("oncomplete", "ScaleComplete");
        iTween.ScaleTo(txtGold.gameObject, tweenArgs);

    }
    void ScaleComplete()
    {
        txtGold.transform.localScale = new Vector3(1f, 1f, 1f);
    }
    private void PlayFloatComplete()
    {
        txtFloat.gameObject.SetActive(false);
    }
    private void PlayAddScoerComplete()
    {
        txtAddScore.gameObject.SetActive(false);
    }

    void FlyGoldUpdate(Transform trans)
    {
    }

    public void ShowWind(bool active)
    {
    }

    public void StartNewBie(Action onEnd)
    {
        // Shows the tutorial and stores the callback for the tutorial to invoke when it finishes.
        uiNewBiew.gameObject.SetActive(true);
        uiNewBiew.onEnd = onEnd;
    }
    public void OnApplicationFocus(bool focus)
    {
        // When focus returns while _rating is set, the rating prompt closes, 500 gold is granted
        // and further rating prompts are turned off.
        if (focus && _rating)
        {
            rateGO.gameObject.SetActive(false);
            PlayerData.instance.gold += 500;
            PlayerData.instance.canRate = false;
        }
    }

    bool _rating;

    [ComBind]
    public void OnRate()
    {
    }

    [ComBind]
    public void OnCloseRate()
    {
        // Turns off rating prompts, releases the background click blocker and slides the prompt
        // out.
        PlayerData.instance.canRate = false;
        ControlBGisActive(false);
        rateGO.MoveOut(0, true);

        _rating = false;
        
    }

    public void ShowRate(bool bVisible)
    {
        // Fills in localized text 67, makes the background block clicks behind the prompt, then
        // slides the prompt in.
        txtRateMes.text = Language.instance.GetText(67);
        ControlBGisActive(true);
        rateGO.MoveIn(0.1f, true, true);
    }
    public void CloseGuideOverTake()
    {
        PlayerData.instance.guideOverTake = true;
        guideOvertake.SetActive(false);
    }

    public void ControlBGisActive(bool isAct)
    {
        // Toggling raycastTarget decides whether the background swallows touches meant for UI
        // underneath it.
        backGround.GetComponent<Image>().raycastTarget = isAct;
        backGround.isActive = isAct;
    }
    public void OpenSettingPanel()
    {
        AndroidJavaObject myUtils = new AndroidJavaObject("com.garrara.caichedazz.nearme.gamecenter.MyUtils");
        myUtils.CallStatic("shoubanner11");
        // Sets hudShowNative and hides the native ad before opening the options window through the
        // ClientCore window manager.
        PlayerData.instance.hudShowNative = true;
        AdManager.instance.curAd.HideNative();
        ClientCore.TSingleton<ClientCore.UIManagerT>.Singleton.ShowWindow("OptionsWindowPanel", new UnityEngine.Object[0]);

    }

    /// <summary>
    /// Grants a revive without any condition, records an analytics event labelled by whether the
    /// run ended by crash or by time, and resets the bike at the saved speed.
    /// </summary>
    void OnReviveVideoFinished(int val)
    {
        PlayerData.instance.totalContinues += 1;
        PlayerData.instance.reviveCount += 1;
        Umeng.Analytics.Event("PlayVideo", BikeControlEx.instance.crash ? "Crash" : "NoTime");
        _reviveTime = 0;
        StartCoroutine(DelayReset(_curmoveSpeed));
    }
    /// <summary>
    /// Does the same as OnReviveVideoFinished and also writes a debug log line.
    /// </summary>
    void OnReviveVideoFinishedLogged(int val)
    {
        Debug.Log("OnPlayVideoHUD,12345678");
            PlayerData.instance.totalContinues++;
            PlayerData.instance.reviveCount++;
        Umeng.Analytics.Event("PlayVideo", BikeControlEx.instance.crash ? "Crash" : "NoTime");
        _reviveTime = 0;
            StartCoroutine(DelayReset(_curmoveSpeed));

    }
}
