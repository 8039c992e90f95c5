/*
 * Drives the game's front-end menu flow: the entry "touch to start" screen, the main menu, the
 * garage and the launch of a chosen level. The static controlState records which screen is active.
 * Update, OnClickPlay and OnClickBack branch on it, and TouchStart and the garage openers change
 * it. Start points the canvas at the UI camera, takes the camera components from the main camera,
 * listens for a touch-down and loads the preview motorbike. _openFromGarage records whether the
 * garage began the current flow, so Back and BackToMain can return to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ClientCore;
using Photon;

using UnityEngine.UI;

using Debug = ClientCore.LoggerHelper;

public class UIController : WWindow
{
    #region static instance
    public UIMover btnPlay;
    public Camera mainCamera;
    public CameraTweener tweenCamara;
    public CameraOrbit rotationCamera;

    public MainPanel mainPanel;
    public Animator levelAnimator;
    public AnimationTools animationTools;
    public GameObject entryTouchPanel;
    public GameObject garagePanel;
    public GameObject motorPreview;
    public GameObject fullscreenMask;
    public Text lblTouchToStart;

    bool _bStart = false;

    static UIController _instance = null;
    /// <summary>
    /// Static, so it is shared by every instance and keeps its value after this component is
    /// destroyed and recreated, unlike the instance fields.
    /// </summary>
    public static UIControlState controlState
    {
        get;
        set;
    }
    void Awake()
    {
        // Until Awake runs, instance returns null.
        _instance = this;
    }


    public static UIController instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Grows only while the entry screen shows and drives the fade of the prompt label.
    /// </summary>
    private float _runTimer;
    private float _touchTime;
    #endregion

    #region MonoBehaviour
    void Start()
    {
        // Needs an object tagged "UICamera" and a Canvas on this object's parent.
        transform.parent.GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
        // These replace whatever the inspector assigned with the main camera and its components.
        mainCamera = Camera.main;
        tweenCamara = Camera.main.gameObject.GetComponent<CameraTweener>();
        rotationCamera = Camera.main.gameObject.GetComponent<CameraOrbit>();

        Gesture.onTouchDown += Gesture_onTouchDown;

        btnPlay.isInside = false;
        fullscreenMask.SetActive(false);

        // enterGame is set by TouchStart, so a player who has already started skips the entry
        // screen without touching.
        if (PlayerData.instance.enterGame)
        {
            StartCoroutine(YieldTouchStart());
        }

        // The deferred TouchStart runs after this, so when a current vehicle exists newBieBuyMotor
        // is already cleared before TouchStart checks it.
        ShowMotor();
    }

    void Gesture_onTouchDown(Vector2 pos)
    {
        TouchStart();
    }
    IEnumerator YieldTouchStart()
    {
        // Holds TouchStart until the end of this frame, after this frame's other Start calls have
        // run.
        yield return new WaitForEndOfFrame();
        TouchStart();
    }



    void Update()
    {
        // Escape works as Back except during the newbie, attribute-guide and buy-motor guide
        // flows.
        if (Input.GetKeyDown(KeyCode.Escape) && !PlayerData.instance.newBie && !PlayerData.instance.guideToUpAttribute && !PlayerData.instance.newBieBuyMotor)
        {
            OnClickBack();
        }

        if (controlState == UIControlState.Entry)
        {
            _runTimer += Time.deltaTime;
            // Alpha follows sin(2·t): it peaks at 1 near t = 0.785 s and is at or below zero for
            // half of each π-second cycle.
            lblTouchToStart.color = new Color(1, 1, 1, Mathf.Sin(2 * _runTimer));
        }
        else if (!_bStart)
        {
            _bStart = true;
        }

        // The play button counts as inside on every screen but the entry screen.
        btnPlay.isInside = controlState != UIControlState.Entry;
    }
    #endregion

    [ComBind]
    public void OnTouchStartBegin()
    {
        _touchTime = Time.time;
    }
    public void OnTouchStartEnd()
    {
        // A press counts as a tap only if shorter than half a second: begin at 3.0 and end at 3.4
        // gives 0.4 and starts the menu, while an end at 3.6 is only logged.
        if (Time.time - _touchTime < 0.5f)
        {
            TouchStart();
        }
        Debug.Debug("click elpase:" + (Time.time - _touchTime));
    }
    void TouchStart()
    {
        // Removes the touch handler so later touches do not rerun the entry transition.
        Gesture.onTouchDown -= Gesture_onTouchDown;

        lblTouchToStart.gameObject.SetActive(false);
        entryTouchPanel.SetActive(false);
        controlState = UIControlState.Main;
        PlayerData.instance.enterGame = true;
        tweenCamara.MoveToNormal(0, true);
        btnPlay.gameObject.SetActive(true);
        btnPlay.isInside = true;
        mainPanel.transform.parent.gameObject.SetActive(true);
        mainPanel.TouchToStart();
        // A requested garage visit or the buy-motor guide opens the garage at once, and
        // enterGarage is cleared so the next entry lands on the main menu.
        if (PlayerData.instance.enterGarage || PlayerData.instance.newBieBuyMotor)
        {
            OpenGaragePanel();
            PlayerData.instance.enterGarage = false;
        }
    }

    bool _openFromGarage = false;
    bool _oldIsCameraRotatorActive = true;
    [ComBind]
    public void OnClickPlay()
    {
        // Play does something different on each screen, chosen by controlState.
        if (controlState == UIControlState.Main)
        {
            _openFromGarage = false;
        }
        if (controlState == UIControlState.Garage)
        {
            garagePanel.GetComponent<AnimationTools>().Trigger("Hide");
        }
        if (controlState == UIControlState.Level)
        {
            LevelInfo levelInfo = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.curLevel);
            if (levelInfo != null)
            {
                LevelManager.instance.LoadLevel(levelInfo);
            }
        }
        else if (controlState == UIControlState.SpecailLevel)
        {
            LevelInfo levelInfo = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.lastLevelType);
            if (levelInfo != null)
            {
                // lastSpecilLevel holds three decimal digits: 123 gives track 1 (Two), scene 2
                // (Grass) and time 3 (Night). Unlisted digits fall back to Single, Rand and Night.
                int trackTypeNum = PlayerData.instance.lastSpecilLevel / 100;
                int sceneTypeNum = (PlayerData.instance.lastSpecilLevel % 100) / 10;
                int sceneTimeNum = PlayerData.instance.lastSpecilLevel % 10;
                levelInfo.trackType = trackTypeNum == 1 ? TrackType.Two : TrackType.Single;
                levelInfo.sceneType = sceneTypeNum == 1 ? SceneType.Town : (sceneTypeNum == 2 ? SceneType.Grass : (sceneTypeNum == 3 ? SceneType.Mountain : SceneType.Rand));
                levelInfo.sceneTime = sceneTimeNum == 1 ? SceneTime.Sunset : sceneTimeNum == 2 ? SceneTime.Noon : SceneTime.Night;
                LevelManager.instance.LoadLevel(levelInfo);
            }
        }
        else if (controlState == UIControlState.MuiltPlayer)
        {

            LevelInfo levelInfo = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.lastLevelType);
            if (levelInfo != null)
            {
                SpecialLevelModelInfo specialLevelModelInfo = LevelManager.instance.GetSpcialLevelModelInfoWithMark(PlayerData.instance.lastMuiltPlayerlevel);

                // An odd mark selects the two-track layout.
                levelInfo.trackType = specialLevelModelInfo.mark % 2 == 1 ? TrackType.Two : TrackType.Single;
                levelInfo.roadblock = specialLevelModelInfo.roadblock;
                LevelManager.instance.LoadMultiplayLevel(levelInfo);
            }
        }
        else if (controlState == UIControlState.GameMode)
        {
            if (PlayerData.instance.lastLevelType == (int)LevelType.MAIN_LEVEL)
            {
                mainPanel.OpenGameCareer();
            }
            else if (PlayerData.instance.lastLevelType == (int)LevelType.MUILTPLAYER)
            {
                // Multiplayer needs a player name, and an empty name opens the naming window
                // instead.
                if (PlayerData.instance.playerName.Length > 0)
                {
                    MainPanel.instance.OpenMuiltPlayerModel();
                }
                else
                {
                    TSingleton<UIManagerT>.Singleton.ShowWindow("ComeUpName");
                }
            }
            else
            {
                mainPanel.OpenSpecailLevelModel();
            }
        }
        else
        {
            // Main, Garage and any other state open game-mode selection.
            mainPanel.OpenGameMode();
        }
    }

    /// <summary>
    /// Returns the camera position moved dis units toward the world origin along its own ray,
    /// without moving the camera: from (0,0,10) with dis 4 it gives (0,0,6). A negative dis moves
    /// it outward.
    /// </summary>
    public Vector3 setMianCameraPosition(float dis)
    {
        Vector3 position = mainCamera.transform.position;
        float distance = position.magnitude;
        distance -= dis;
        position = position.normalized * distance;
        return position;
    }

    public void OnClickBack()
    {
        if (controlState == UIControlState.Garage)
        {
            GaragePanel.instance.btnPlay.interactable = true;
            tweenCamara.MoveToNormal(0, true);
            GaragePanel.instance.BackToMain();
            btnPlay.gameObject.SetActive(true);
            mainPanel.BackToMain();
        }
        else if (controlState == UIControlState.Main)
        {
            UnityEngine.Debug.Log("press escape");
            // Back on the main menu shows the ad's exit prompt.
            AdManager.instance.curAd.ShowExit();
        }
        else
        {
            if (_openFromGarage)
            {
                mainPanel.BackFromGarage();
                // The garage reopens only if BackFromGarage left controlState at Garage.
                if (controlState == UIControlState.Garage)
                {
                    OpenGaragePanel();
                }
            }
            else
            {
                mainPanel.BackToMain();
            }
        }
    }

    public void OnTestClick()
    {
        UnityEngine.Debug.Log("Click BG");
    }
    public void OnClickTestButton()
    {
        UnityEngine.Debug.Log("Click Button");
    }

    /// <summary>
    /// Moves the camera close, switches state and shows the garage with the current vehicle. It
    /// also sets the flag that makes Back return here.
    /// </summary>
    public void OpenGaragePanel()
    {
        _openFromGarage = true;
        tweenCamara.MoveToClose(0, true);
        controlState = UIControlState.Garage;
        AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP, AlneNorAd.PAGE_MAIN);
        garagePanel.SetActive(true);
        GaragePanel.instance.Refresh(PlayerData.instance.curUseVehicle);
    }

    /// <summary>
    /// Same as OpenGaragePanel, but it also hides the common background and the level panel, for
    /// opening from the level screen.
    /// </summary>
    public void OpenGaragePanelT()
    {
        _openFromGarage = true;
        mainPanel.commonBackground.Hide(0);
        tweenCamara.MoveToClose(0, true);
        mainPanel.levelPanel.gameObject.SetActive(false);
        controlState = UIControlState.Garage;
        AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP, AlneNorAd.PAGE_MAIN);
        garagePanel.SetActive(true);
        GaragePanel.instance.Refresh(PlayerData.instance.curUseVehicle);
    }

    [ComBind]
    public void PlayNextFromGarage()
    {
        garagePanel.SetActive(false);
        mainPanel.GetComponent<MainPanel>().OpenGameMode();
        // Keeps the garage as origin so a later Back or BackToMain returns to it.
        _openFromGarage = true;
    }
    [ComBind]
    public void BakeToMainFromGarage()
    {
        garagePanel.SetActive(false);

    }
    [ComBind]
    public void BackToMain()
    {
        // Reopens the garage only when this flow began there, then clears the flag.
        if (_openFromGarage)
        {
            garagePanel.SetActive(true);
        }
        _openFromGarage = false;
    }
    /// <summary>
    /// Reactivates the garage after half a second. As a coroutine it has to be run through
    /// StartCoroutine.
    /// </summary>
    IEnumerator HideMainPanel()
    {
        yield return new WaitForSeconds(0.5f);
        garagePanel.SetActive(true);
    }

    void ShowMotor()
    {
        VehicleInfo curVehicle = PlayerData.instance.curVehicle;
        if (curVehicle != null)
        {
            // Having a vehicle ends the buy-motor guide.
            PlayerData.instance.newBieBuyMotor = false;
            GameObject motor = VehicleManager.instance.LoadPreviewModel(curVehicle.cfg, new Vector3(0, 120f, 0));
            PlayerData.instance.curPreviewMotor = motor;
        }
        else
        {
            // With no current vehicle, the entry at index 7 of the vehicle list is shown at the
            // same spot as the default preview.
            GameObject motor = VehicleManager.instance.LoadPreviewModel(VehicleManager.instance._vehicleInfos[7], new Vector3(0, 120f, 0));
            PlayerData.instance.curPreviewMotor = motor;
        }

    }
}
