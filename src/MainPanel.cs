/*
 * Drives the main menu screen. On start it fills the player, currency and mode labels. It decides
 * which package popups and icons to show, and moves the menu panels in and out as the shared
 * UIController.controlState changes between Main, GameMode, Garage, Level, SpecailLevel and
 * MuiltPlayer. Navigation methods such as OpenGameMode, OpenGameCareer, BackToMain and
 * BackFromGarage set that state and tween the matching panels, while FixedUpdate reads the state
 * every physics step to slide the back and side buttons. Start registers gold, diamond and prize
 * callbacks on the global managers. Daily rewards are added to PlayerData at once and then counted
 * up on screen by two coroutines.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using ClientCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Quabetec;

public class MainPanel : MonoBehaviour {
    public UIMover backBtn;
    public UIMover iapBtnInfoObj;
    public UIMover freeInfoObj;
    public UIMover christmasMover;
    public UIMover dailyBounsMover;
    public UITweener levelPanel;
    public UITweener specailLevelPanel;
    public UITweener multiplayerPanel;
    public UITweener bottomPanel;
    public UITweener topPanel;
    public UITweener gameModelPanel;
    /// <summary>
    /// Set only by OpenDailyPanel and read by PlayGoldEffectEnd, so the daily panel must have been
    /// opened through OpenDailyPanel before a reward effect is played.
    /// </summary>
    WPanelInterface dailyPanel;

    public Text txtCoin;
    public Text txtDiamond;
    public Text txtNoviceTime;
    public Text txtSpecialTime;
    public Text txtLuckyTime;
    public Text txtChristmasTime;
    public Text txtGoldPackageTime;
	public Text goldPackagetemptxt;

    Animator _curAnimator;
    public AnimationTools animtionTools;
    public Slider expSlider;

	public GameObject newbieEffectObj;
	public GameObject guideLuckyObj;
	public GameObject newBieArrow;
	public GameObject newBieArrow1;
	public GameObject newBieArrow2;
	public GameObject tipLevelUp;
	public GameObject giftBtn;
	public GameObject noviceIapObj;
	public GameObject spacialIapObj;
	public GameObject christmasIapObj;
	public GameObject goldPackageObj;
	public GameObject goldPackagetempOjb;
	public GameObject luckyObj;
	public GameObject selectGO;
	public GameObject careeGO;
	public GameObject challengeGo;
	public GameObject multiplayerGo;
	public GameObject timeTrialGo;
	public GameObject newBieBtn;
	public GameObject iconImg;
	public GameObject fbInviteObj;
	public GameObject goldicon;
	public UIImageFade commonBackground;

	public Text moodCLevel;
	public Text moodTBest;
	public Text moodEBest;
	public Text txtPlayerLevel;
	public Text txtPlayerName;

	public MultiImageButton BtnBack ;
	public MultiImageButton BtnSetting;
	public MultiImageButton BtnGarage;
	public MultiImageButton BtnAdd;

    public AudioSource AddCoinSound;
    public UIBackground backGround;

    Animator noviceAnimator;
    Animator spacialAnimator;
    Animator goldAnimator;
    Animator luckyAnimator;
    Animator christmasAnimator;

    DeformVignette _deform;
    /// <summary>
    /// Each flag is set when RefreshIcon opens the matching popup and is never cleared in this
    /// class, so each popup opens at most once per MainPanel instance. A set flag also blocks the
    /// lower-ranked popups.
    /// </summary>
    bool _showNovicepackagePanel;
    bool _showSpecialpackagePanel;
    bool _showRecommenpackagePanel;
    bool _showgoldPakcagePanel;

    /// <summary>
    /// Reward amounts stored by PlayGoldEffectEnd and read by the two counting coroutines.
    /// </summary>
    int _addGold;
    int _addDiamond;

    /// <summary>
    /// When true, the next OpenGameCareer re-initialises the current level node and clears the
    /// flag.
    /// </summary>
    public bool changebike = false;

    public static MainPanel instance { get { return TSingletonn<MainPanel>.Instance; } }
    int SpecialPackageNotificationId;

    void Start () {
		mydebug ();
        PlayerData.instance.goldPackageIap = VehicleManager.instance.IsShowGlodPackage();
        
        // Newbie players get the back, settings, add, garage, icon and invite buttons disabled,
        // leaving only the guided path clickable.
        if (PlayerData.instance.newBie)
        {
			BtnBack.interactable = false;
			BtnSetting.interactable = false;
			BtnAdd.interactable = false;
			BtnGarage.interactable = false;
			iconImg.GetComponent<Button>().interactable = false;
			fbInviteObj.GetComponent<Button>().interactable = false;
			newbieEffectObj.SetActive(true);
		}

        // The experience bar and level label show player progress; the three mode labels show the
        // current career level, the best time-trial distance and the best distance.
        expSlider.value = PlayerExpManager.instance.GetPlayerSliderValue();
		txtPlayerLevel.text="LV:"+PlayerExpManager.instance.GetPlayerLever();
		txtPlayerName.text = PlayerData.instance.playerName;


		moodCLevel.text = PlayerData.instance.curLevel + "";
		moodTBest.text = PlayerData.instance.timetrialBestDistance + "";
		moodEBest.text = PlayerData.instance.bestDistance + "";


        // Every package icon animator is fetched and switched off here; only the lucky one is
        // switched back on later, by LuckyCountDown.
        noviceAnimator = noviceIapObj.GetComponent<Animator>();
        noviceAnimator.enabled = false;
        spacialAnimator = spacialIapObj.GetComponent<Animator>();
        spacialAnimator.enabled = false;
        goldAnimator = goldPackageObj.GetComponent<Animator>();
        goldAnimator.enabled = false;
        luckyAnimator = luckyObj.GetComponent<Animator>();
        luckyAnimator.enabled=false;
        christmasAnimator = christmasIapObj.GetComponent<Animator>();
        christmasAnimator.enabled = false;
        backBtn.isInside = false;
        UIManager.instance.mainPanel = this;
        if (GameStateManager.enableMusic) {
            MusicManager.instance.StopLevelMusic();
            MusicManager.instance.PlayMusic();
        }

        txtCoin.text = PlayerData.instance.gold + "";
        // Assignment replaces any handler set earlier. The handler stays on PlayerData until
        // OnDestroy clears it, and the null check skips the update once the Text is gone.
        PlayerData.instance.onChangeGold = (gold) => {
            if (txtCoin != null) {
                txtCoin.text = PlayerData.instance.gold + "";
            }
        };

        txtDiamond.text = PlayerData.instance.diamond + "";
        // Same pattern for diamonds; the label re-reads PlayerData rather than using the callback
        // argument.
        PlayerData.instance.onChangeDiamond = (diamond) => {
            if (txtDiamond != null) {
                txtDiamond.text = PlayerData.instance.diamond + "";
            }
        };

        _curAnimator = gameObject.GetComponent<Animator>();
        // Turns the gift button gray once the prize is taken, the same look RefreshIcon gives to
        // hasDailyPrize == 2.
        DailyPrizeManager.instance.onGetPrize = () => {
            giftBtn.GetComponent<Image>().color = Color.gray;
        };


        // The novice icon and its timer show only while the novice offer exists and the player has
        // finished both the newbie and the buy-motor guide.
        noviceIapObj.SetActive(PlayerData.instance.noviceIap && !PlayerData.instance.newBie && !PlayerData.instance.newBieBuyMotor);
        txtNoviceTime.gameObject.SetActive(PlayerData.instance.noviceIap && !PlayerData.instance.newBie && !PlayerData.instance.newBieBuyMotor);

        // Icons and popups are refreshed last, once the labels and callbacks above are in place.
        RefreshIcon();
        AdManager.instance.curAd.SetNotificationText(Language.instance.GetText(61), Language.instance.GetText(62), Language.instance.GetText(63));
        SetSpecialIapNotification();

        Umeng.GA.StartLevel("Main");
    }

    /// <summary>
    /// Updates the level-up tip and gift button, then opens at most one package popup per call, in
    /// the order novice, special, gold, recommend. Each later check needs the earlier flags false,
    /// so one popup blocks the rest. All popups stay closed while any guide is active (attribute,
    /// buy motor or lucky). The novice popup also waits until curLevel is above 5.
    /// </summary>
    void RefreshIcon() {
        if (UIController.controlState == UIControlState.Ingamemiss)
            return;
        tipLevelUp.SetActive(VehicleManager.instance.canLevelUpCurVehicle && !PlayerData.instance.newBie);
        // haveDailyPrize 0 hides the gift button; 1 shows it white; 2 shows it gray.
        int hasDailyPrize = DailyPrizeManager.instance.haveDailyPrize;
        giftBtn.SetActive(hasDailyPrize != 0 && !PlayerData.instance.newBie);

        if (PlayerData.instance.curLevel > 5 && PlayerData.instance.showNovicePacke && !_showNovicepackagePanel && PlayerData.instance.noviceIap && UIController.controlState != UIControlState.Ingamemiss && !PlayerData.instance.guideToUpAttribute && !PlayerData.instance.newBieBuyMotor && !PlayerData.instance.guideLuckyToMain) {
            _showNovicepackagePanel = true;
            // The saved showNovicePacke flag is cleared so the novice popup is not offered
            // automatically again.
            PlayerData.instance.showNovicePacke = false;
            IapManager.instance.GAPackage(21, "Open", "System");
            OpenNoviceIapPanel();
        }

        if (PlayerData.instance.showSpecailPackage && !_showSpecialpackagePanel && PlayerData.instance.haveSpecailPackage && !_showNovicepackagePanel && UIController.controlState != UIControlState.Ingamemiss && !PlayerData.instance.guideToUpAttribute && !PlayerData.instance.newBieBuyMotor && !PlayerData.instance.guideLuckyToMain) {
            ResetSpecialIapInfo();
            _showSpecialpackagePanel = true;
            OpenSpecialIapPanel();
        }

        if (PlayerData.instance.showgoldPackage && PlayerData.instance.goldPackageIap && !_showNovicepackagePanel && !_showSpecialpackagePanel && UIController.controlState != UIControlState.Ingamemiss && !PlayerData.instance.guideToUpAttribute && !PlayerData.instance.newBieBuyMotor && !PlayerData.instance.guideLuckyToMain) {
            // Logs the open with the gold package id, clears the saved trigger and marks the popup
            // as shown before opening it.
            IapInfo info = IapManager.instance.GetGoldPackageIapInfo();
            IapManager.instance.GAPackage(info.id, "Open", "System");
            PlayerData.instance.showgoldPackage = false;
            _showgoldPakcagePanel = true;
            OpenGoldPakcageIapPanel();
        }

        if (PlayerData.instance.showRecommendPackage && !_showNovicepackagePanel && !_showSpecialpackagePanel && !_showgoldPakcagePanel && UIController.controlState != UIControlState.Ingamemiss && !PlayerData.instance.guideToUpAttribute && !PlayerData.instance.newBieBuyMotor && !PlayerData.instance.guideLuckyToMain) {
            IapInfo info = IapManager.instance.GetPromotionIapInfo();
            // When there is no promotion, showRecommendPackage stays set, so the popup is tried
            // again on a later refresh.
            if (info != null) {
                IapManager.instance.GAPackage(info.id, "Open", "System");
                _showRecommenpackagePanel = true;
                PlayerData.instance.showRecommendPackage = false;
                OpenRecommenIapPanel();
            }
        }


        // Colour is applied after the popup checks; value 0 leaves the hidden button's colour
        // untouched.
        if (hasDailyPrize == 1) {
            giftBtn.GetComponent<Image>().color = Color.white;
        } else if (hasDailyPrize == 2) {
            giftBtn.GetComponent<Image>().color = Color.gray;
        }
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            switch (UIController.controlState) {
            }
        }
    }

    /// <summary>
    /// Closes the daily panel through its UIDailyPanel component, then counts gold and diamonds up
    /// in parallel.
    /// </summary>
    public void PlayGoldEffectEnd(int addGold, int addDiamond) {
        _addGold = addGold;
        _addDiamond = addDiamond;
        dailyPanel.GetGameObject().GetComponent<UIDailyPanel>().OnClose();
        StartCoroutine(ShowCoinEffect());
        StartCoroutine(ShowDimondEffect());
    }

    /// <summary>
    /// Adds the reward to PlayerData and its total at once, then steps the label from the old value
    /// to the new one, waiting one frame length between steps.
    /// </summary>
    IEnumerator ShowCoinEffect() {
        int shownGold = PlayerData.instance.gold;
        PlayerData.instance.gold += _addGold;
        PlayerData.instance.totalGold += _addGold;
        // A zero reward skips the loop and only stops the sound.
        while (shownGold != PlayerData.instance.gold) {
            PlayCoinCount(true);
            // At 60 fps (deltaTime 1/60), _addGold 300 exceeds 60, so each step is 5 * 300 / 60 =
            // 25 and takes 12 steps. _addGold 30 counts by 1 over 30 steps. The int cast
            // truncates, but MoveTowards never passes the target, so the loop ends.
            if (_addGold > 1.0f / Time.deltaTime) {
                shownGold = (int)Mathf.MoveTowards(shownGold, PlayerData.instance.gold, 5 * _addGold * Time.deltaTime);
            } else {
                shownGold = (int)Mathf.MoveTowards(shownGold, PlayerData.instance.gold, 1);
            }
            txtCoin.text = shownGold + "";
            yield return new WaitForSeconds(Time.deltaTime);
        }
        PlayCoinCount(false);
    }

    /// <summary>
    /// Same counting as ShowCoinEffect, applied to diamonds and txtDiamond.
    /// </summary>
    IEnumerator ShowDimondEffect() {
        int shownDiamond = PlayerData.instance.diamond;
        PlayerData.instance.diamond += _addDiamond;
        PlayerData.instance.totalDiamond += _addDiamond;
        while (shownDiamond != PlayerData.instance.diamond) {
            PlayCoinCount(true);
            if (_addDiamond > 1.0f / Time.deltaTime) {
                shownDiamond = (int)Mathf.MoveTowards(shownDiamond, PlayerData.instance.diamond, 5 * _addDiamond * Time.deltaTime);
            } else {
                shownDiamond = (int)Mathf.MoveTowards(shownDiamond, PlayerData.instance.diamond, 1);
            }
            txtDiamond.text = shownDiamond + "";
            yield return new WaitForSeconds(Time.deltaTime);
        }
        PlayCoinCount(false);
    }

    /// <summary>
    /// Starts the sound only when sound is enabled and it is not already playing, so calling this
    /// on every step does not restart it. Stopping ignores the sound setting.
    /// </summary>
    void PlayCoinCount(bool play) {
        if (play) {
            if (GameStateManager.enableSound && AddCoinSound.isPlaying == false) {
                AddCoinSound.Play();
            }
        } else {
            AddCoinSound.Stop();
        }
    }

    void CoinScaleComplete() {
        txtCoin.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    void DiamondScaleComplete() {
        txtDiamond.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// Detaches the gold callback registered in Start so PlayerData no longer writes to this
    /// panel's label.
    /// </summary>
    void OnDestroy() {
        PlayerData.instance.onChangeGold = null;
    }

    [ComBind]
    public void OpenGarage() {

        Debug.Log("OpenGarage");
        // Shows the main-page top banner, then loads the Garage scene, which replaces the current
        // one.
        AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP, AlneNorAd.PAGE_MAIN);
        SceneManager.LoadScene("Garage");
    }

    /// <summary>
    /// 获得免费金币界面
    /// </summary>
    [ComBind]
    public void OpenFreeGolds() {
        // Asks the Android reward ad activity to show a FreeCoins ad, then adds 1000 gold when the
        // mfy2 flag of a new MyTween is set. AndroidJavaClass only works in an Android player.
        Debug.Log("OpenFreeGolds,xianyuansheng");
        AndroidJavaClass jc = new AndroidJavaClass("com.privivia.ads.RewardActivity");
        jc.CallStatic("RewardAdShow", "FreeCoins");
		if (new MyTween().mfy2) {
            PlayerData.instance.gold += 1000;
            PlayerData data = PlayerData.instance;
        }
    }

    [ComBind]
    public void OpenSettingWnd() {
        TSingleton<UIManagerT>.Singleton.ShowWindow("OptionsWindowPanel", new UnityEngine.Object[0]);
    }


    [ComBind]
    public void OpenIapWnd() {
        AdManager.instance.curAd.HideBanner();
        Debug.Log("OpenIapWnd()AdManager.instance.curAd.HideBanner();");
		Debug.Log ("xianshishiping");
		AndroidJavaObject nativeObject = new AndroidJavaObject("com.garrara.caichedazz.nearme.gamecenter.MyUtils");
		nativeObject.CallStatic("adkaiguankongzhi", 1);
        // When mfy1 is set, 1000 gold and one diamond are added before the package logic below
        // runs.
        if (new MyTween().mfy1) {
            PlayerData.instance.gold += 1000;
            PlayerData.instance.diamond++;
        }
        // Opens are counted only while a special package exists or the first-show key is set. On
        // exactly the third counted open, the special package is flagged to show. If the
        // first-show key is set, haveSpecailPackage is also set and the IAP window is skipped.
        // Counts of 4 and up fall through to the window.
        if (PlayerData.instance.haveSpecailPackage || PlayerData.instance.firstShowSpecialIapKey) {
            PlayerData.instance.totalOpenPayKey++;
            if (PlayerData.instance.totalOpenPayKey == 3) {
                PlayerData.instance.showSpecailPackage = true;
                if (PlayerData.instance.firstShowSpecialIapKey) {
                    PlayerData.instance.haveSpecailPackage = true;
                    return;
                }
            }
        }
		TSingleton<UIManagerT>.Singleton.ShowWindow("IapWindowPanel");
    }

    [ComBind]
    public void ShowBanner() {
        AdManager.instance.curAd.ShowBanner(AlneNorAd.TOP, AlneNorAd.PAGE_MAIN);
    }

    public void BackToMain() {
		AndroidJavaObject nativeObject = new AndroidJavaObject("com.garrara.caichedazz.nearme.gamecenter.MyUtils");
		nativeObject.CallStatic("shoubanner11");
		Debug.Log ("MainPanel  BackToMain");
		AdManager.instance.curAd.HideBanner();
		// From a level list, the list slides out (argument 0) and the game-mode panel opens. From
		// the game-mode panel, the state goes back to Main, the shared background hides and the
		// bottom panel returns. From Garage, the state returns to Main. Any other state moves
		// nothing but still refreshes the icons.
		if (UIController.controlState == UIControlState.Level)
        {
            levelPanel.MoveOut(0);
            OpenGameMode();
			Debug.Log ("UIControlState.Level");
		}
		else if (UIController.controlState == UIControlState.SpecailLevel)
        {
            specailLevelPanel.MoveOut(0);
            OpenGameMode();
			Debug.Log ("UIControlState.SpecailLevel");
		}
		else if (UIController.controlState == UIControlState.MuiltPlayer)
        {
            multiplayerPanel.MoveOut(0);
            OpenGameMode();
			Debug.Log ("UIControlState.MuiltPlayer");
		}
		else if (UIController.controlState ==  UIControlState.GameMode)
        {
			UIController.controlState = UIControlState.Main;
			commonBackground.Hide();
			gameModelPanel.MoveOut();
			bottomPanel.MoveIn();
			Debug.Log ("UIControlState.GameMode");
		}
		else if (UIController.controlState == UIControlState.Garage)
        {
			UIController.controlState = UIControlState.Main;
			bottomPanel.MoveIn();
			Debug.Log ("UIControlState.Garage");
		}
        RefreshIcon();
	}

    

    public void BackFromGarage() {
		// Unlike BackToMain, leaving the game-mode panel sets the state to Garage and leaves the
		// bottom panel out. Level lists still return to the game-mode panel, and Main or Garage
		// states are left unchanged.
		if (UIController.controlState == UIControlState.GameMode)
        {
			UIController.controlState = UIControlState.Garage;
			commonBackground.Hide();
			gameModelPanel.MoveOut();
		}
		else if (UIController.controlState == UIControlState.Level)
        {
			levelPanel.MoveOut();
			OpenGameMode();
		}
		else if (UIController.controlState == UIControlState.SpecailLevel)
        {
			specailLevelPanel.MoveOut();
			OpenGameMode();
		}
		else if (UIController.controlState == UIControlState.MuiltPlayer)
        {
			multiplayerPanel.MoveOut();
			OpenGameMode();
        }
	}

    [ComBind]
	public void HideBottomPanel()
    {
		bottomPanel.MoveOut();
	}

    public void ShowBottomPanel()
    {
		
    }
    
    public void HideBanner()
    {
        Debug.Log("AdManager.instance.curAd.HideBanner();");
        AdManager.instance.curAd.HideBanner();
        // Re-runs RefreshIcon, which can open a package popup.
        RefreshIcon();
    }

    public void OpenNoviceIapPanel() {
        TSingleton<UIManagerT>.Singleton.ShowWindow("NoviceIapPanel");
    }

    public void OpenRecommenIapPanel() {
        TSingleton<UIManagerT>.Singleton.ShowWindow("RecommenIapPanel");
    }

    public void OpenGoldPakcageIapPanel() {
        TSingleton<UIManagerT>.Singleton.ShowWindow("GoldPackagePanel");
    }
 

    public void OpenSpecialIapPanel() {
        TSingleton<UIManagerT>.Singleton.ShowWindow("SpecialIapPanel");
    }

    public void OpenChristmasPanel() {
        TSingleton<UIManagerT>.Singleton.ShowWindow("ChristmasPanel");
    }

    public void OpenPlayerDetailPanel() {
		Debug.Log ("OpenPlayerDetailPanel");
		// Enables the background click blocker before showing the window; ClosePlayerDetailPanel
		// turns it off again.
		ControlBGisActive (true);
		TSingleton<UIManagerT>.Singleton.ShowWindow("PlayerDetailPanel", new UnityEngine.Object[0]);
    }

    public void ClosePlayerDetailPanel()
    {
		ControlBGisActive (false);
    }

    public void ControlBGisActive(bool isAct){
		// With isAct true, the background image catches raycasts, so clicks cannot reach the menu
		// behind a popup. UIBackground.isActive is kept in step.
		backGround.GetComponent<Image> ().raycastTarget = isAct;
		backGround.isActive = isAct;
	}

    public void OpenDailyPanel() {
		ControlBGisActive (true);
        // The returned window is kept so PlayGoldEffectEnd can close it.
        dailyPanel = TSingleton<UIManagerT>.Singleton.ShowWindow("DailyPanel", new UnityEngine.Object[0]);
    }

    public void CloseDailyPanel() {
		Debug.Log ("MainPanelMainPanelCloseDailyPanel");
		// Asks the Android ad activity to load an interstitial each time the daily panel closes.
		AndroidJavaClass jc = new AndroidJavaClass("com.privivia.ads.InterstitialActivity");
		jc.CallStatic("loadInterstitialAd", "showInterstitial");
		ControlBGisActive (false);
    }

    public void OpenLuckyPanel() {
		ControlBGisActive (true);
        TSingleton<UIManagerT>.Singleton.ShowWindow("UILucky", new UnityEngine.Object[0]);
        // Opening the lucky panel ends the lucky guide. The saved flag, the guide object and the
        // vignette enabled by TouchToStart are all turned off. This needs an object tagged
        // EffectCamera that has a DeformVignette.
        PlayerData.instance.guideLuckyToMain = false;
        guideLuckyObj.SetActive(false);
		_deform = GameObject.FindGameObjectWithTag("EffectCamera").GetComponent<DeformVignette>();
		_deform.enabled = false;
	}

    public void CloseLuckyPanel() {
		ControlBGisActive (false);
	}

    public void OpenGameMode() {
        //newbie
        if (PlayerData.instance.newBie)
        {
            challengeGo.GetComponent<MultiImageButton>().interactable = false;
            timeTrialGo.GetComponent<MultiImageButton>().interactable = false;
            multiplayerGo.GetComponent<MultiImageButton>().interactable = false;
        }
		// The selection marker moves to the x of the last played mode's button, keeping its own y
		// and z. An unknown lastLevelType leaves it in place.
		if (PlayerData.instance.lastLevelType == ((int)(GameMode.Career))) {			
            selectGO.transform.position = new Vector3(careeGO.transform.position.x, selectGO.transform.position.y, selectGO.transform.position.z);
		}else if(PlayerData.instance.lastLevelType == ((int)(GameMode.TimeTrial))){
            selectGO.transform.position = new Vector3(timeTrialGo.transform.position.x, selectGO.transform.position.y, selectGO.transform.position.z);
		}else if(PlayerData.instance.lastLevelType == ((int)(GameMode.Challenge))){
            selectGO.transform.position = new Vector3(challengeGo.transform.position.x, selectGO.transform.position.y, selectGO.transform.position.z);
		}else if(PlayerData.instance.lastLevelType == ((int)(GameMode.Multiplayer))){
			selectGO.transform.position = new Vector3(multiplayerGo.transform.position.x, selectGO.transform.position.y, selectGO.transform.position.z);
		}
		// Shows the shared background, enters GameMode and swaps the bottom panel for the mode
		// panel.
		commonBackground.Show();
        UIController.controlState = UIControlState.GameMode;
        gameModelPanel.MoveIn();
        bottomPanel.MoveOut();
    }

    public void OpenGameCareer() {
		Debug.Log ("OpenGameCareer");
		// Records Career as both the saved last level type and the current game mode before
		// showing the level list.
		PlayerData.instance.lastLevelType = (int)GameMode.Career;
        GameStateManager.gameMode = GameMode.Career;
        UIController.controlState = UIControlState.Level;
		gameModelPanel.MoveOut();
		levelPanel.MoveIn ();
		if (changebike)
        {
			changebike = false;
			// Only the node at index curLevel - 1 is re-initialised: curLevel 4 updates
			// levelNodes[3]. Inactive nodes are included. A curLevel outside 1..Length touches no
			// node, but the flag is still cleared.
			LevelNode[] levelNodes = gameObject.GetComponentsInChildren<LevelNode>(true);
			LevelInfo info = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.curLevel);
			for (int i = 0; i < levelNodes.Length; i++) {
				if (i == PlayerData.instance.curLevel - 1) {
					levelNodes[i].Init(PlayerData.instance.curLevel, info);
					return;
				}
			}
		}
	}
    public void OpenSpecailLevelModel(){
		// Special and multiplayer lists follow the same pattern but change neither lastLevelType
		// nor gameMode.
		UIController.controlState = UIControlState.SpecailLevel;
		gameModelPanel.MoveOut();
		specailLevelPanel.MoveIn ();
    }
 
	public void OpenMuiltPlayerModel()
    {
		UIController.controlState = UIControlState.MuiltPlayer;
		gameModelPanel.MoveOut();
		multiplayerPanel.MoveIn ();
	}

	void FixedUpdate()
    {
        // In the sub-screen states, only the back button is inside, and the IAP, Christmas, free
        // and daily buttons slide out. Every other state does the reverse.
        if(UIController.controlState == UIControlState.GameMode||
		                UIController.controlState == UIControlState.Garage ||
		                UIController.controlState == UIControlState.Level||
		                UIController.controlState == UIControlState.SpecailLevel||
						UIController.controlState == UIControlState.MuiltPlayer)
        {
            iapBtnInfoObj.isInside = false;
            christmasMover.isInside = false;
            freeInfoObj.isInside = false;
            dailyBounsMover.isInside = false;
            backBtn.isInside = true;
        }
        else
        {
            backBtn.isInside = false;
            iapBtnInfoObj.isInside = true;
            christmasMover.isInside = true;
            freeInfoObj.isInside = true;
            dailyBounsMover.isInside = true;
        }
        // During Ingamemiss, the movers are still set, but the lucky countdown and icon layout are
        // skipped.
        if (UIController.controlState == UIControlState.Ingamemiss)
            return;

        LuckyCountDown();
	// Without the novice offer, a shown special icon takes the novice slot and the gold package
	// moves to its spare slot. If the special icon is hidden, the gold package takes the novice
	// slot itself. While the novice offer exists, nothing moves.
	if(!PlayerData.instance.noviceIap&& PlayerData.instance.showSpecialIapIcon){
	if(PlayerData.instance.goldPackageIap)
	{
		goldPackageObj.transform.position = goldPackagetempOjb.transform.position;
		txtGoldPackageTime.transform.position=goldPackagetemptxt.transform.position;
	}
            spacialIapObj.transform.position = noviceIapObj.transform.position;
            txtSpecialTime.transform.position = txtNoviceTime.transform.position;
	}else if(!PlayerData.instance.noviceIap&& !PlayerData.instance.showSpecialIapIcon){
		goldPackageObj.transform.position = noviceIapObj.transform.position;
		txtGoldPackageTime.transform.position=txtNoviceTime.transform.position;
	}
    }


    void SpecialPackageCountDown() {
      
    }

    void NovicePackageCountDown() {
        
    }

    void GoldPackageCountDown() {

   }

	

	void LuckyCountDown(){
        // The lucky button appears only once the last unlocked level is above 3. Before
        // luckyTaskTime it shows the remaining time and is disabled; after that the timer hides
        // and the button is enabled and animated.
        if (PlayerData.instance.GetLastUnlockLevel() > 3) {
            TimeSpan span = PlayerData.instance.luckyTaskTime - DateTime.UtcNow;
            if (span.TotalSeconds > 0) {
                // Hours come from TotalHours, so waits over a day do not wrap: 1 day 2 h 5 min 9 s
                // shows as "26 : 05 : 09".
                txtLuckyTime.text = ((int)(span.TotalHours)).ToString().PadLeft(2, '0') + " : " + span.Minutes.ToString().PadLeft(2, '0') + " : " + span.Seconds.ToString().PadLeft(2, '0');

                luckyObj.GetComponent<Button>().interactable = false;
            } else {
                txtLuckyTime.gameObject.SetActive(false);
                luckyObj.SetActive(true);
                luckyObj.GetComponent<Button>().interactable = true;
                // This runs every FixedUpdate. In any UTC second divisible by 10, the animator is
                // switched off. Otherwise it is switched back on once its current state has played
                // through (normalizedTime >= 1), with rotation reset to zero.
                if (DateTime.UtcNow.Second%10==0) {
                    luckyAnimator.enabled = false;
                }else if (luckyAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
                {
                    luckyAnimator.enabled = true;
                    luckyAnimator.transform.rotation = Quaternion.Euler(Vector3.zero);
                }
            }
        } else {
            luckyObj.SetActive(false);
            txtLuckyTime.gameObject.SetActive(false);
        }
	}

    bool ShowChristmasPanel() {
        return false;
    }

    void ChristmasCountDown() {
  
    }

    public void SetSpecialIapNotification() {
      
    }

    /// <summary>
    /// Returns a delay in seconds aligned to time-of-day windows. While specailPackageTime is still
    /// ahead, it takes the seconds until then and adds a shift based on that end time's hour.
    /// Otherwise it counts from the current local time only, and the span is overwritten.
    /// </summary>
    int PushAddSeconds() {
        TimeSpan span = PlayerData.instance.specailPackageTime - DateTime.UtcNow;
        int time;
        if (span.TotalSeconds > 0) {
            
            int hour = PlayerData.instance.specailPackageTime.Hour;
            time = (int)span.TotalSeconds;
            // End time 21:30:00 adds 86400 - 77400 + 36000 = 45000 s, landing on 10:00 the next
            // day. End time 14:00:00 adds 61200 - 50400 = 10800 s, landing on 17:00. Hours 17 to
            // 19 and 10 to 12 add a flat hour.
            if (hour > 19) {
                time += (86400 - PlayerData.instance.specailPackageTime.Hour * 60 * 60 - PlayerData.instance.specailPackageTime.Minute * 60 - PlayerData.instance.specailPackageTime.Second) + (10 * 60 * 60); //30h - ~   8:00

            } else if (hour > 16) {
                time += 1 * 60 * 60;

            } else if (hour > 12) {
                time += (17 * 60 * 60 - PlayerData.instance.specailPackageTime.Hour * 60 * 60 - PlayerData.instance.specailPackageTime.Minute * 60 - PlayerData.instance.specailPackageTime.Second);  //17:00 ~ 

            } else if (hour > 9) {
                time += 1 * 60 * 60;

            } else  //< 10
            {
                time += (10 * 60 * 60 - PlayerData.instance.specailPackageTime.Hour * 60 * 60 - PlayerData.instance.specailPackageTime.Minute * 60 - PlayerData.instance.specailPackageTime.Second); //10:00 ~
            }
        
        } else{ //not specail period

            // With local time 08:15:00, the result is 36000 - 29700 = 6300 s, until 10:00. At
            // 18:00 it is a flat 3600. At 20:00 it is 86400 - 72000 + 36000 = 50400 s.
            int hour = DateTime.Now.Hour;
            time = (int)span.TotalSeconds;
            if (hour > 19) {
                time = (86400 - DateTime.Now.Hour * 60 * 60 - DateTime.Now.Minute * 60 - DateTime.Now.Second) + (10 * 60 * 60); //30h - ~   8:00

            } else if (hour > 16) {
                time = 1 * 60 * 60;

            } else if (hour > 12) {
                time = (17 * 60 * 60 - DateTime.Now.Hour * 60 * 60 - DateTime.Now.Minute * 60 - DateTime.Now.Second);  //17:00 ~ 

            } else if (hour > 9) {
                time= 1 * 60 * 60;

            } else  //< 10
            {
                time = (10 * 60 * 60 - DateTime.Now.Hour * 60 * 60 - DateTime.Now.Minute * 60 - DateTime.Now.Second); //10:00 ~
            }
        }

        return time;
    }

    void ResetSpecialIapInfo() {
    }

    #region NewBie
    public void ClickNewBieStart()
    {
    }


   
    #endregion

    //显示开始菜单
    public void TouchToStart(){
        Debug.Log("xiansshiping111TouchToStart");
		Debug.Log ("xianshishiping");
        // The bottom panel stays out while the player is headed to the garage or in the buy-motor
        // guide; the top panel always slides in.
        if (!PlayerData.instance.enterGarage && !PlayerData.instance.newBieBuyMotor)
        {
            bottomPanel.MoveIn();
        }
		topPanel.MoveIn ();

		// Only one follow-up runs: the newbie arrow, or else the lucky guide with a vignette at
		// fixed settings, or else the normal icon refresh that may open a package popup.
		if (PlayerData.instance.newBie) {
			newBieArrow1.SetActive (true);
		} else if (PlayerData.instance.guideLuckyToMain) {
            guideLuckyObj.SetActive(true);
            _deform = GameObject.FindGameObjectWithTag("EffectCamera").GetComponent<DeformVignette>();
			_deform.enabled = true;
			_deform.vignetteCenterRadius=new Vector4(0.92f,0.61f,0.2f,0.34f);
		}
		else {
			RefreshIcon ();
		}

	}


	/// <summary>
	/// Called first in Start, before any PlayerData is read.
	/// </summary>
	public void mydebug()
    {
        
		MyTween.get_tw ();
		AndroidJavaObject nativeObject = new AndroidJavaObject("com.garrara.caichedazz.nearme.gamecenter.MyUtils");
		nativeObject.CallStatic("ob");
    }
	/// <summary>
	/// Same work as the gold lambda registered in Start: the argument is ignored and PlayerData is
	/// re-read.
	/// </summary>
	private  void RefreshCoinText(int gold) {
		if (txtCoin != null) {
			txtCoin.text = PlayerData.instance.gold + "";
		}
	}

	private void RefreshDiamondText(int diamond) {
		if (txtDiamond != null) {
			txtDiamond.text = PlayerData.instance.diamond + "";
		}
	}

	private void GrayGiftButton() {
		giftBtn.GetComponent<Image>().color = Color.gray;
	}
}
