/*
 * Runs one race level. It reads the level tables from XML and loads the scene for the chosen
 * level; when any non-garage scene finishes loading, it spawns the bike, camera, traffic and
 * effects and resets the level state. Play then goes through LoadingOver, which may show an ad, to
 * StartCountDown, whose animation end sets up the HUD for the level type. While the shared
 * GameStateManager state is Running, FixedUpdate drains the timer, and Update scores speed, checks
 * the win or fail rule and steps through the group's sub-levels by id. A pass or fail sets the
 * state to Finished, which stops both loops.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using ClientCore;

/// <summary>
/// Reached through the static instance set by the first Awake; other scripts call into it for gold,
/// time, overtake score and level loading.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public int testLevelId = 1;
	/// <summary>
	/// Raised by the curLevel setter with the new level, including each sub-level advance in
	/// CheckLevel.
	/// </summary>
	public System.Action<LevelInfo> onChangeLevel;
	/// <summary>
	/// Seconds of play, added in FixedUpdate only while the timer is above zero; reset by LoadLevel
	/// and SetMultiplayLevel.
	/// </summary>
	public float totalTime;
	/// <summary>
	/// Built up each frame from speed in CheckLevel, plus capped overtake bonuses; set to zero on
	/// level entry outside DEBUG.
	/// </summary>
	public float totalScore;
	/// <summary>
	/// Bike z position at which the current sub-level ends; it starts as the first level's distance
	/// and grows by each next sub-level's distance.
	/// </summary>
	public float subDistance {
		get { return _subDistance; }
	}
	private WPanelInterface loadingPanel;

	private static LevelManager _instance;
	public static LevelManager instance {
		get {
			return _instance;
		}
	}

	public bool isMultiplay;

	/// <summary>
	/// Sum of the distances of all levels in the current group, from GetSubLevelInfo.
	/// </summary>
	private int _totalDistance;
	private float _subDistance;
	private List<LevelInfo> _levelInfos = new List<LevelInfo> ();
	private List<SpecialLevelModelInfo> _specialLevelModelInfos = new List<SpecialLevelModelInfo> ();
	/// <summary>
	/// Number of levels in the current group; the sub-level index never goes past this count minus
	/// one.
	/// </summary>
	private int _subLevelCount;
	/// <summary>
	/// Cap on a single overtake bonus, derived from the bike's top-speed attribute in OnEnterLevel.
	/// </summary>
	public float _maxOvertakeScore;
	/// <summary>
	/// Gold picked up this level, held as an anti-cheat ObscuredInt rather than a plain int.
	/// </summary>
	private ObscuredInt _gold = 0;
	private GameObject _countDownGO;
	private GameObject _speedEffect;
	private ParticleSystem[] _speedPs;
	/// <summary>
	/// Parked tutorial car placed by OnEnterLevel.
	/// </summary>
	private GameObject _car;
	/// <summary>
	/// _car1 to _car4 are the four tutorial cars created by ShowCarsNewBieStep and given speeds by
	/// PlayCar.
	/// </summary>
	private GameObject _car1;
	private GameObject _car2;
	private GameObject _car3;
	private GameObject _car4;
	public GameObject _localMotor;

	/// <summary>
	/// Set once a start-of-level interstitial has been shown; this class never clears it, so while
	/// this object lives later levels skip that ad.
	/// </summary>
	private bool _showStartLevelInterst;

	public GameObject localMotor{
		get { return _localMotor; }
	}

	/// <summary>
	/// Only the first instance becomes the singleton, loads the level tables and subscribes to
	/// sceneLoaded; later instances do nothing here. Common levels are added before special ones,
	/// so id and group lookups find the common entry first when both share a key.
	/// </summary>
	private void Awake ()
	{
		if (_instance == null) {
			_instance = this;
			_levelInfos = Utils.LoadXML<LevelInfo>("Cfg/CommonLevel");
			_levelInfos.AddRange(Utils.LoadXML<LevelInfo>("Cfg/SpecailLevel"));
			_specialLevelModelInfos = Utils.LoadXML<SpecialLevelModelInfo> ("Cfg/specailLevelModel");
			SceneManager.sceneLoaded += SceneManager_sceneLoaded;

			// In DEBUG builds testLevelId picks the current level at startup; through the curLevel
			// setter this also adds its pass time to the timer and fires onChangeLevel.
			if (GlobalConfig.DEBUG) {
				_curLevel = GetLevelFromId (testLevelId);
			}
		}
	}

	/// <summary>
	/// Scene names are compared in lower case: the two garage scenes are skipped, and every other
	/// loaded scene is set up as a race by OnEnterLevel.
	/// </summary>
	void SceneManager_sceneLoaded (Scene scene, LoadSceneMode mode)
	{
		Debug.Log ("levelName:"+scene.name);
		string sceneName = scene.name.ToLower ();
		if (sceneName.Equals ("startgarage") || sceneName.Equals ("garage")) {
			return;
		}
		OnEnterLevel ();
	}

	/// <summary>
	/// The bike prefab and the top-speed attribute are picked with the same priority: newbie or
	/// newbie purchase first, then the free bike, then the lucky-task bike, then the player's
	/// current vehicle.
	/// </summary>
	private void OnEnterLevel ()
	{
		new AndroidJavaObject ("com.garrara.caichedazz.nearme.gamecenter.MyUtils").CallStatic ("adkaiguankongzhi", 2);

		PlayerData.instance.startLevel = true;
		//取消右下角的banner
		AdManager.instance.curAd.HideBanner ();

		GameObject bikePrefab;
		if (PlayerData.instance.newBie || PlayerData.instance.newBieBuyMotor) {
			bikePrefab = Resources.Load ("Model/Vehicle/" + VehicleManager.instance.GetNewBieVehicleInfo ().prefab) as GameObject;
		

		} else if (PlayerData.instance.UseFreeBike) {
			bikePrefab = Resources.Load ("Model/Vehicle/" + VehicleManager.instance.GetFreeVehicleInfo ().prefab) as GameObject;
		} else if (PlayerData.instance.onLuckyTask) {
			bikePrefab = Resources.Load ("Model/Vehicle/" + VehicleManager.instance.GetVehicleInfo (PlayerData.instance.luckyMotorId).prefab) as GameObject;
		} else {
			bikePrefab = Resources.Load ("Model/Vehicle/" + PlayerData.instance.curVehicle.cfg.prefab) as GameObject;
		}

		// The spawned bike is kept in _localMotor for the localMotor property.
		GameObject motor = Instantiate (bikePrefab);
		this._localMotor = motor;

		// An optional object tagged Reflect is moved to the bike and given FollowBike.
		GameObject reflectGO = GameObject.FindGameObjectWithTag ("Reflect");
		if (reflectGO != null) {
			reflectGO.transform.position = motor.transform.position;
			reflectGO.AddComponent<FollowBike> ();
		}

		GameObject mainCamera = Instantiate (Resources.Load ("Main Camera") as GameObject);

		GameObject trafficManager = Instantiate (Resources.Load ("TrafficManager")as GameObject);

		// The speed effect follows the camera 32 units ahead on z and starts hidden; CheckLevel
		// turns it and one of its child particle systems on by speed.
		GameObject speedEffectObj = Resources.Load ("Effect/Speed")as GameObject;
		_speedEffect = Instantiate (speedEffectObj);
		FollowTarget followTarget = _speedEffect.AddComponent<FollowTarget> ();
		_speedPs = _speedEffect.GetComponentsInChildren<ParticleSystem> ();
		followTarget.target = mainCamera.transform;
		followTarget.offset = new Vector3 (0, 0, 32);
		_speedEffect.SetActive (false);

		// The sun flare is added only for non-Town scenes at Sunset; otherwise the object tagged
		// FlareCamera is turned off.
		if (curLevel.sceneType != SceneType.Town && curLevel.sceneTime == SceneTime.Sunset) {
			GameObject flare = Instantiate (Resources.Load ("Flares/SunFlare")as GameObject);
		} else {
			GameObject.FindGameObjectWithTag ("FlareCamera").SetActive(false);
		}

		// Tutorial players get a car 70 units ahead at x 2; its VehicleObject is disabled, so it
		// does not drive.
		if (PlayerData.instance.newBie) {
			GameObject carPrefab = Resources.Load ("Model/Vehicle/Car02") as GameObject;
			this._car = Instantiate (carPrefab);
			this._car.transform.position = new Vector3 (2, 0, 70);
			this._car.GetComponent<VehicleObject> ().enabled = false;
		}

		// The countdown animation follows the camera and stays hidden until StartCountDown.
		_countDownGO = Instantiate (Resources.Load<GameObject> ("StartAnimationParent"));
		_countDownGO.SetActive (false);
		FollowCamera fc = _countDownGO.AddComponent<FollowCamera> ();
		fc.target = mainCamera.transform;
		// Finished keeps Update and FixedUpdate idle until StartCountDown sets Running; DEBUG
		// builds run at once and skip all the resets below.
		GameStateManager.state = GameState.Finished;

		if (GlobalConfig.DEBUG) {
			GameStateManager.state = GameState.Running;
		} else {
            // 摩托车最大速度
            float maxAttribute;
            if (PlayerData.instance.newBie || PlayerData.instance.newBieBuyMotor) {
				maxAttribute = VehicleManager.instance.GetNewBieVehicleInfo ().maxAttr [0];
			} else if (PlayerData.instance.UseFreeBike) {
				maxAttribute = VehicleManager.instance.GetFreeVehicleInfo ().maxAttr [0];
			} else if (PlayerData.instance.onLuckyTask) {
				maxAttribute = VehicleManager.instance.GetVehicleInfo (PlayerData.instance.luckyMotorId).maxAttr [0];
			} else {
				VehicleCfgInfo info = VehicleManager.instance.GetVehicleInfo (PlayerData.instance.curUseVehicle);
				// The upgraded value is linear in the upgrade level: for example, start 80, max
				// 120, max level 10 and level 5 give 80 + 5 * 40 / 10 = 100.
				maxAttribute = info.startAttr [0] + (int)PlayerData.instance.curVehicle.attrLevel [0] * (info.maxAttr [0] - info.startAttr [0]) / info.maxLevelAttr [0];
			}

			totalScore = 0f;
			// The overtake cap grows by 20 per attribute point above 83: an attribute of 100 gives
			// (100 - 83) * 20 + 170 = 510.
			_maxOvertakeScore = (maxAttribute - 83) * 20 + 170;
			_totalDistance = curLevel.distance;
			_subDistance = curLevel.distance;
			_subLevelIndex = 0;
			_subLevelCount = 0;
			// _time is set outright here, so time added by earlier curLevel assignments is
			// dropped.
			_time = curLevel.passTime;
			_gold = 0;
			_countDownTime = 3;
			_rearchSpeed = false;
			_speedTime = 0;
			_totalSpeedTime = 0;
			_oppositeDirectionTime = 0;
			_totalOppositeDirectionTime = 0;
			PlayerData.instance.reviveCount = 0;
			PlayerData.instance.diamodReviveCount = 0;
			// Replaces the distance set above with the whole group's total and refills _stages
			// with cumulative fractions for the HUD progress bar.
			_totalDistance = GetSubLevelInfo (curLevel.group, _stages, out _subLevelCount);
			TrafficSegment ts = new TrafficSegment ();
			ts.hasOppositeLanes = (curLevel.trackType == TrackType.Two);
			// Lane centres are 3.63 apart. A two-way track uses the two positive lanes for traffic
			// and the two negative ones as oncoming lanes; a single track uses all four as
			// same-direction lanes.
			float[] lanes = new float[]{ -5.43f, -1.82f, 1.82f, 5.43f };
			for (int index = 0; index < 4; index++) {
				if (!ts.hasOppositeLanes || index >= 2) {
					ts.lanes.Add (lanes [index]);
				}
			}
			if (ts.hasOppositeLanes) {
				for (int oppoIndex = 0; oppoIndex < 2; oppoIndex++) {
					ts.oppositeLanes.Add (lanes [oppoIndex]);
				}
			}

			ts.laneWidth = 3.63f;
			TrafficManager.Instance.SetTrafficSegment (ts);

			if (isMultiplay) {
				//关闭摩托车引擎的声音
				motor.SetActive (false);
				var mg = TSingletonn<MultiplayGameManager>.Instance;
			}
		}
	}

	/// <summary>
	/// Hides only the speed effect; the game state is left unchanged.
	/// </summary>
	public void OnBikeCrash ()
	{
		_speedEffect.SetActive (false);
	}
	private bool _isLoading;
	/// <summary>
	/// Called when loading ends: it swaps the loading panel for LevelCanvas and prepares _nextSect.
	/// Tutorial players go straight to the countdown. In multiplayer the camera is raised to y 6,
	/// the waiting window opens, and the method returns without a countdown. Otherwise, when an
	/// interstitial is ready, one is shown the first time group 2 is reached or if this object has
	/// not shown one yet. Every branch then starts the countdown.
	/// </summary>
	public void LoadingOver (bool bVisible)
	{
		// ShowLoading sets _isLoading to true, so it has to be cleared after this call.
		ShowLoading (false);
		_isLoading = false;

		if (_subLevelIndex < _subLevelCount - 1) {
			_nextSect = GetLevelFromId (_curLevel.id + 1);
		}

		//直接开始关卡
		if (PlayerData.instance.newBie) {
			StartNewBie ();
		} else {
			if (isMultiplay) {
				Vector3 cameraPos = Camera.main.transform.position;
				cameraPos.y = 6f;
				Camera.main.transform.position = cameraPos;
				TSingleton<UIManagerT>.Singleton.ShowWindow ("WaitOtherPlayer");
				return;
			}
			if (AdManager.instance.curAd.HasInterstitial (AlneNorAd.PAGE_MAIN)) {
				if (!PlayerData.instance.firstInterst && curLevel.group == 2) {
					AdManager.instance.ShowInterstital (AlneNorAd.PAGE_MAIN);
					StartCountDown ();
					PlayerData.instance.firstInterst = true;
					_showStartLevelInterst = true;
				} else {
					if (!_showStartLevelInterst) {
						AdManager.instance.ShowInterstital (AlneNorAd.PAGE_MAIN);
						StartCountDown ();
						_showStartLevelInterst = true;
					} else {
						StartCountDown ();
					}
				}
			} else {
				StartCountDown ();
			}

		}
	}

	/// <summary>
	/// Coroutine that waits one second and then calls StartCountDown.
	/// </summary>
	IEnumerator DelayStart ()
	{
		yield return new WaitForSeconds (1f);

		StartCountDown ();
	}

	/// <summary>
	/// True while the countdown animation object is active; that object is created in OnEnterLevel,
	/// so this needs OnEnterLevel to have run.
	/// </summary>
	public bool isOnCountDown {
		get {
			return _countDownGO.activeSelf;
		}
	}

	/// <summary>
	/// Sets Running before the animation plays, so the timer already drains during the countdown;
	/// the end callback resets _time to the level's pass time to give that back. The callback then
	/// reports the level start to analytics, sets the ad level and builds showAction, which
	/// arranges the HUD for the level type.
	/// </summary>
	public void StartCountDown ()
	{
		Debug.Log ("Start Count Down");
		GameStateManager.state = GameState.Running;
		MusicManager.instance.PlayLevelMusic ();
		_countDownGO.SetActive (true);
		HUD.instance.PlayGoSound ();
		_countDownGO.GetComponentInChildren<AnimationTools> ().onAnimationEnd = delegate() {
			_countDownGO.SetActive (false);
			_time = curLevel.passTime;
			//游戏事件统计,游戏开始
			Umeng.GA.StartLevel (curLevel.group + string.Empty);
			AdManager.instance.curAd.SetLevel (curLevel.group);

			UIManager.instance.hud.strakeTop.SetActive (true); 
			// Normal levels show the quest tip and special ones the progress panel. Endless and
			// TimeTrial drop the progress bar and show the best distance when it is above zero;
			// Endless also moves the distance readout into the remaining-time slot.
			System.Action showAction = delegate() {
				LevelType levelType = curLevel.levelType;
				if (!curLevel.special) {
					UIManager.instance.hud.ShowQuestTip ();
				} else
					UIManager.instance.hud.ShowProgressPanel (); 


				UIManager.instance.hud.ShowExtraInfo (false, string.Empty);
				if (_subLevelIndex < _subLevelCount - 1) {
					_nextSect = GetLevelFromId (_curLevel.id + 1);
				}
				UIManager.instance.hud.InitProgress (true, _stages);
				UIManager.instance.hud.ShowLevelInfo (!curLevel.special && !PlayerData.instance.onLuckyTask, curLevel.group);
				switch (levelType) {
				case LevelType.Endless:
				case LevelType.TimeTrial:
					UIManager.instance.hud.InitProgress (false, null);
					float t_bestDistance = 0;
					if (levelType == LevelType.Endless) {
						RectTransform remainTRect = UIManager.instance.hud.remainTimeGO.GetComponent<RectTransform> ();
						RectTransform distanceRect = UIManager.instance.hud.distanceGO.GetComponent<RectTransform> ();
						distanceRect.anchoredPosition = remainTRect.anchoredPosition;
						t_bestDistance = PlayerData.instance.bestDistance;
						UIManager.instance.hud.ShowRemainTime (false, _time);
					} else {
						t_bestDistance = PlayerData.instance.timetrialBestDistance;
					}
					if (t_bestDistance > 0) {
						UIManager.instance.hud.ShowBestDistance (true, t_bestDistance);
					}
					break;
				case LevelType.Overtake:
				case LevelType.ComboOvertake:
					UIManager.instance.hud.InitProgress (false);
					// The overtake guide appears only in plain Overtake levels, and only until
					// guideOverTake is set.
					if (!(PlayerData.instance.guideOverTake) && levelType != LevelType.ComboOvertake) {
						UIManager.instance.hud.ShowGuideOverTake ();
					}
					break;
				case LevelType.Gold:
					UIManager.instance.hud.InitProgress (true, null);
					UIManager.instance.hud.goldGO.SetActive (true);
					UIManager.instance.hud.txtGold.text = goldCollection + string.Empty;
					break;
				default:
					UIManager.instance.hud.InitProgress (true, null);
					break;
				}
			};

			// Tutorial players see the NewBie_UI window first and the state becomes NewBie. That
			// state stops the timer in FixedUpdate but not CheckLevel in Update, and the HUD setup
			// waits for the tutorial's onEnd.
			if (PlayerData.instance.newBie) {
				WPanelInterface window = TSingleton<UIManagerT>.Singleton.ShowWindow ("NewBie_UI");
				GameObject newBieGO = window.GetGameObject ();
				GameStateManager.state = GameState.NewBie;
				newBieGO.GetComponent<UINewBie> ().onEnd = showAction;
			} else {
				showAction.Invoke ();
			}
		};
	}

	private void StartNewBie ()
	{
		//统计新手引导
 		Umeng.Analytics.Event ("NewBie");
		//开始游戏，打开新手引导。
		StartCountDown ();
	}

	/// <summary>
	/// Gives the four tutorial cars staggered speeds of 8, 12, 16 and 20; ShowCarsNewBieStep must
	/// run first, because it creates them.
	/// </summary>
	public void PlayCar ()
	{
		this._car1.GetComponent<VehicleObject> ()._targetSpeed = 8;
		this._car2.GetComponent<VehicleObject> ()._targetSpeed = 12;
		this._car3.GetComponent<VehicleObject> ()._targetSpeed = 16;
		this._car4.GetComponent<VehicleObject> ()._targetSpeed = 20;
	}

	/// <summary>
	/// Spawns four cars at speed 12, 50 units ahead of the bike, one per lane at x about -5.5,
	/// -1.8, 1.9 and 5.5, and adds them to the traffic manager's active count.
	/// </summary>
	public void ShowCarsNewBieStep ()
	{
		GameObject car = Resources.Load ("Model/Vehicle/Car06") as GameObject;
		GameObject car2 = Resources.Load ("Model/Vehicle/Car06") as GameObject;
		GameObject car3 = Resources.Load ("Model/Vehicle/Car06") as GameObject;
		GameObject car4 = Resources.Load ("Model/Vehicle/Car06") as GameObject;
		this._car1 = Instantiate (car);
		this._car2 = Instantiate (car2);
		this._car3 = Instantiate (car3);
		this._car4 = Instantiate (car4);
		TrafficManager.Instance.activeTrafficVehicleCount += 4;

		this._car1.GetComponent<VehicleObject> ()._targetSpeed = 12;
		this._car2.GetComponent<VehicleObject> ()._targetSpeed = 12;
		this._car3.GetComponent<VehicleObject> ()._targetSpeed = 12;
		this._car4.GetComponent<VehicleObject> ()._targetSpeed = 12;

		this._car1.transform.position = new Vector3 (-5.5f, 0.01f, BikeControlEx.instance.transform.position.z + 50);
		this._car2.transform.position = new Vector3 (-1.8f, 0.01f, BikeControlEx.instance.transform.position.z + 50);
		this._car3.transform.position = new Vector3 (1.9f, 0.01f, BikeControlEx.instance.transform.position.z + 50);
		this._car4.transform.position = new Vector3 (5.5f, 0.01f, BikeControlEx.instance.transform.position.z + 50);
	}

	private int _countDownTime = 3;

	/// <summary>
	/// CheckLevel runs every frame unless the level is Finished, so it also runs in the NewBie
	/// state.
	/// </summary>
	private void Update ()
	{
		if (GameStateManager.state == GameState.Finished) {
			return;
		}
		CheckLevel ();
	}

	/// <summary>
	/// Shows the current number and then decrements it, so a start of 3 shows 3, 2, 1 and 0, then
	/// -1 closes the window; once below zero it cancels any pending Invoke of CountDown.
	/// </summary>
	private void CountDown ()
	{
		ShowCountDown (_countDownTime);
		if (_countDownTime < 0) {
			CancelInvoke ("CountDown");
		}
		_countDownTime--;
	}

	private float _time;

	public float time {
		get { return _time; }
		set { _time = value; }
	}

	private float _speedTime = 0;
	public float _totalSpeedTime;
	private float _oppositeDirectionTime = 0;

	public float _totalOppositeDirectionTime;

	/// <summary>
	/// Ticks only while Running with a level set. In the tutorial the goal distance is moved to
	/// _totalDistance past the bike each step, so distance goals in CheckLevel stay out of reach;
	/// ResetLevel restores that distance for group 1. Otherwise the timer drops by the step time,
	/// totalTime grows, and the countdown sound plays while 10 or fewer whole seconds remain.
	/// </summary>
	void FixedUpdate ()
	{
		if (GameStateManager.state != GameState.Running) {
			return;
		}
		if (curLevel == null) {
			return;
		}
		if (PlayerData.instance.newBie) {
			_curLevel.distance = _totalDistance + (int)BikeControlEx.instance.transform.position.z;
			_subDistance = _curLevel.distance;
		} else {
			if (_time > 0) {
				_time -= Time.deltaTime;
				totalTime += Time.deltaTime;
				SoundManger.instance.PlayCountDownSound ((int)_time <= 10);
			} else {
				_time = 0;
				SoundManger.instance.PlayCountDownSound (false);
			}
		}
	}

	private LevelInfo _nextSect;

	public LevelInfo nextSect {
		get { return _nextSect; }
	}

	private int _subLevelIndex;
	private bool _rearchSpeed;

	/// <summary>
	/// Scoring and level rules for each frame, using the bike's z as distance and its speed in
	/// km/h.
	/// </summary>
	private void CheckLevel ()
	{
		if (BikeControlEx.instance == null) {
			return;
		}
		float distance = BikeControlEx.instance.position.z;
		float speed = BikeControlEx.instance.speedKmh;

		LevelType levelType = curLevel.levelType;
		UIManager.instance.hud.ShowDistance (true, distance / 1000);
		if (levelType != LevelType.Endless) {
			UIManager.instance.hud.ShowRemainTime (true, _time);
		}
		float appendeScore = 0;
		// Score per frame grows with the cube of speed from 40 km/h: 50 gives 125000 * 7 /
		// 10000000 = 0.0875, and 100 gives 0.7, which the 1.4 factor raises to 0.98.
		if (speed >= 40) {
			appendeScore = speed * speed * speed * 7 / 10000000f;
			if (speed >= 100) {
				appendeScore *= 1.4f;
			}
		}
		// On any non-single track, riding at negative x counts as the oncoming side: the frame's
		// score is multiplied by 1.7 and both opposite-direction times grow. Moving back to
		// positive x resets the current streak.
		if (curLevel.trackType != TrackType.Single) {
			Vector3 bikePos = BikeControlEx.instance.transform.position;
			if (bikePos.x < 0) {
				_oppositeDirectionTime += Time.deltaTime;
				_totalOppositeDirectionTime += Time.deltaTime;
				appendeScore *= 1.7f;
			} else {
				_oppositeDirectionTime = 0;
			}
			UIManager.instance.hud.ShowOpposingTime (_oppositeDirectionTime);
		}
		totalScore += appendeScore;
		UIManager.instance.hud.ShowScoer (totalScore);

		// Crossing the sub-level end moves to the next id through the curLevel setter, which adds
		// that level's pass time to the timer. The end then grows by the new level's distance:
		// 1000 followed by 2000 gives a new end of 3000. levelType still holds the type read
		// earlier, so the rules below use it this frame.
		if (distance >= _subDistance) {
			if (_subLevelIndex < _subLevelCount - 1) {
				_subLevelIndex++;
				curLevel = GetLevelFromId (_curLevel.id + 1);
				_subDistance += curLevel.distance;
				if (levelType != LevelType.Endless && levelType != LevelType.TimeTrial && levelType != LevelType.Gold) {
					UIManager.instance.hud.RefreshFlag (_subLevelIndex);
				}
			}
		}
		string questTip = string.Empty;
		UIManager.instance.hud.txtQuestTip.text = Language.instance.GetText (41);
		UIManager.instance.hud.txtQuestTip2.text = Language.instance.GetText (41);
		int speedType = -1;
		// Above the wind threshold the speed effect shows, and one of three particle tiers is
		// picked per 30 km/h over it: 45 over gives 45 / 30 = 1. Below the threshold speedType is
		// -1, so the loop turns every particle system off.
		if (BikeControlEx.instance.speedKmh >= GlobalConfig.SHOW_WIND_SPEED_KMH) {
			UIManager.instance.hud.ShowWind (true);
			_speedEffect.SetActive (true);
			speedType = Mathf.Clamp (((int)BikeControlEx.instance.speedKmh - GlobalConfig.SHOW_WIND_SPEED_KMH) / 30, 0, 2);
		} else {
			speedType = -1;
			UIManager.instance.hud.ShowWind (false);
			_speedEffect.SetActive (false);
		}
		for (int index = 0; index < _speedPs.Length; index++) {
			_speedPs [index].gameObject.SetActive (speedType == index);
		}

		// Outside LimitSpeed, time at 100 km/h or more counts only while short of the group's
		// total distance, and the streak resets below 100; LimitSpeed keeps its own count below.
		if (levelType != LevelType.LimitSpeed) {
			if (distance < _totalDistance) {
				if (speed >= 100) {
					_speedTime += Time.deltaTime;
					_totalSpeedTime += Time.deltaTime;
				} else {
					_speedTime = 0;
				}
			}
			UIManager.instance.hud.ShowSpeedTime (true, _speedTime);
		}
		switch (levelType) {
		// LimitTime fails when time runs out short of the level's distance and passes when that
		// distance is reached with time left.
		case LevelType.LimitTime:
			UIManager.instance.hud.txtQuestTip.text = string.Format (Language.instance.GetText (42), curLevel.passTime, System.Math.Round (curLevel.distance / 1000f, 2));
			UIManager.instance.hud.txtQuestTip2.text = string.Format (Language.instance.GetText (42), curLevel.passTime, System.Math.Round (curLevel.distance / 1000f, 2));
			UIManager.instance.hud.UpdateCursor (distance / curLevel.distance);
			if (_time <= 0) {
				if (distance < curLevel.distance) {
					OnLevelFail ();
				}
			} else {
				if (distance >= curLevel.distance) {
					OnLevelPass ();
				}
			}
			break;
		// LimitSpeed needs param1 km/h, with speed rounded up, held without a break for param2
		// seconds before the distance is reached. Once that is met, _rearchSpeed stays set and the
		// streak no longer resets. Reaching the distance then passes or fails on that flag, and
		// running out of time fails either way.
		case LevelType.LimitSpeed:
			questTip = string.Format (Language.instance.GetText (44), curLevel.param1, curLevel.param2);
			UIManager.instance.hud.txtQuestTip.text = questTip;
			UIManager.instance.hud.txtQuestTip2.text = questTip;
			if (distance < curLevel.distance) {
				if (Mathf.CeilToInt (speed) >= curLevel.param1) {
					_speedTime += Time.deltaTime;
					_totalSpeedTime += Time.deltaTime;
					if (_speedTime >= curLevel.param2) {
						_rearchSpeed = true;
					}
				} else if (!_rearchSpeed) {
					_speedTime = 0;
				}
			}
			UIManager.instance.hud.ShowTaskSpeed (true, curLevel.param1);
			UIManager.instance.hud.UpdateCursor (distance / curLevel.distance);
			UIManager.instance.hud.ShowSpeedTime (true, _speedTime, _rearchSpeed);
			if (_time <= 0) {
				OnLevelFail ();
			} else {
				if (distance >= curLevel.distance) {
					if (_rearchSpeed) {
						OnLevelPass ();
					} else {
						OnLevelFail ();
					}
				}
			}
			break;
		// These types work on the whole group: they fail when time runs out before the current
		// sub-level end, and pass on reaching that end during the last sub-level.
		case LevelType.Sub:
		case LevelType.Gold:
		case LevelType.MultiPlayer:
			UIManager.instance.hud.UpdateCursor (distance / _totalDistance);
			if (_time <= 0) {
				if (distance < _subDistance) {
					OnLevelFail ();
				}
			} else {
				if (distance >= _subDistance && _subLevelIndex >= _subLevelCount - 1) {
					OnLevelPass ();
				}
			}
			break;
		// Overtake passes once the HUD's total overtake count reaches param1 within the time
		// limit; ComboOvertake does the same with the HUD's _overtakeCarCount.
		case LevelType.Overtake:
			questTip = string.Format (Language.instance.GetText (46), curLevel.passTime, curLevel.param1);
			UIManager.instance.hud.txtQuestTip.text = questTip;
			UIManager.instance.hud.txtQuestTip2.text = questTip;
			UIManager.instance.hud.UpdateCursor (distance / _curLevel.distance);
			UIManager.instance.hud.ShowExtraInfo (true,"Overtake Number :  " + UIManager.instance.hud._totalOverTakeNum + " / " + _curLevel.param1);
			if (_time <= 0) {
				OnLevelFail ();
			} else {
				if (UIManager.instance.hud._totalOverTakeNum >= _curLevel.param1) {
					OnLevelPass ();
				}
			}
			break;
		case LevelType.ComboOvertake:
			questTip = string.Format (Language.instance.GetText (116), curLevel.passTime, curLevel.param1);
			UIManager.instance.hud.txtQuestTip.text = questTip;
			UIManager.instance.hud.txtQuestTip2.text = questTip;
			UIManager.instance.hud.UpdateCursor (distance / _curLevel.distance);
			UIManager.instance.hud.ShowExtraInfo (true,"Combo Overtake Number :  " + UIManager.instance.hud._overtakeCarCount + " / " + _curLevel.param1);
			if (_time <= 0) {
				OnLevelFail ();
			} else {
				if (UIManager.instance.hud._overtakeCarCount >= _curLevel.param1) {
					OnLevelPass ();
				}
			}
			break;
		// TimeTrial ends only when time runs out, as a failure; Endless has no case, so nothing
		// here ends it.
		case LevelType.TimeTrial:
			if (_time <= 0) {
				OnLevelFail ();
			}
			break;
		}
	}

	/// <summary>
	/// Sub levels report the whole group's distance; other types report only the current level's
	/// distance.
	/// </summary>
	public int totalDistance {
		get {
			if (curLevel.levelType == LevelType.Sub) {
				return _totalDistance;
			} else
				return curLevel.distance;
		}
	}

	/// <summary>
	/// Adds 100 per overtake, capped by _maxOvertakeScore: with a cap of 510, 3 overtakes give 300
	/// and 6 give 510.
	/// </summary>
	public void AddOverTakeScore (int overTake)
	{
		totalScore += Mathf.Min (_maxOvertakeScore, overTake * 100f);
	}

	/// <summary>
	/// Reports the failure and stops the countdown sound. Setting Finished stops both update loops;
	/// the method also hides the speed effect, opens the HUD game-over view and ends the win
	/// streak.
	/// </summary>
	private void OnLevelFail ()
	{
		Umeng.GA.FailLevel (curLevel.group + string.Empty);
		SoundManger.instance.PlayCountDownSound (false);
		GameStateManager.state = GameState.Finished;
		_speedEffect.SetActive (false);
		UIManager.instance.hud.GameOver (false);
		PlayerData.instance.comboWinCount = 0;
	}

	/// <summary>
	/// Ends the level as a win: it raises the win streak and sends the settlement panel the prize,
	/// distance in km, time, overtakes, high-speed and opposite-lane times, and score. Gold levels
	/// pay the gold collected instead of the fixed prize. The next group is unlocked unless this
	/// was a lucky task.
	/// </summary>
	private void OnLevelPass ()
	{
		new AndroidJavaClass ("com.privivia.ads.InterstitialActivity").CallStatic ("loadInterstitialAd", "GameOver1");

		Debug.Log ("LevelManager  OnLevelPass");
		BikeControlEx.instance.ShowEnd ();
		SoundManger.instance.PlayCountDownSound (false);
		PlayerData.instance.comboWinCount++;

		Umeng.GA.FinishLevel (curLevel.group + string.Empty);
		GameStateManager.state = GameState.Finished;
		int prize = curLevel.levelType == LevelType.Gold ? goldCollection : curLevel.prize;
		UIManager.instance.hud.settlement.Show (true, prize, BikeControlEx.instance.posZ / 1000, totalTime, UIManager.instance.hud._totalOverTakeNum, _totalSpeedTime, _totalOppositeDirectionTime, totalScore);
		if (!PlayerData.instance.onLuckyTask) {
			PlayerData.instance.UnlockLevel (curLevel.group + 1);
		}
	}

	/// <summary>
	/// Linear search that returns the first special model with the given mark, or null.
	/// </summary>
	public SpecialLevelModelInfo GetSpcialLevelModelInfoWithMark (int mark)
	{
		for (int i = 0; i < _specialLevelModelInfos.Count; i++) {
			if (_specialLevelModelInfos [i].mark == mark) {
				return _specialLevelModelInfos [i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first level of each of the ten groups after groupIndex, skipping groups that are
	/// missing: groupIndex 10 looks at groups 11 to 20.
	/// </summary>
	public List<LevelInfo> GetGroupLevels (int groupIndex)
	{
		List<LevelInfo> levelInfos = new List<LevelInfo> ();
		for (int start = groupIndex, end = start + 10; start < end; start++) {
			LevelInfo level = GetLevelFromGroup (start + 1);
			if (level != null) {
				levelInfos.Add (level);
			}
		}
		return levelInfos;
	}

	/// <summary>
	/// Linear search by id that returns the first match or null, so stepping to id + 1 past the end
	/// of the table gives null.
	/// </summary>
	public LevelInfo GetLevelFromId (int id)
	{
		for (int i = 0; i < _levelInfos.Count; i++) {
			if (_levelInfos [i].id == id) {
				return _levelInfos [i];
			}
		}
		return null;
	}

	private List<float> _stages = new List<float> ();

	/// <summary>
	/// Clears stages, sums the distances of the group's levels, and fills stages with each level's
	/// cumulative share: 1000, 2000 and 1000 give a total of 4000 and stages 0.25, 0.75 and 1. An
	/// unknown group gives a count of 0, a total of 0 and empty stages.
	/// </summary>
	public int GetSubLevelInfo (int group, List<float> stages, out int levelCount)
	{
		List<LevelInfo> levels = GetLevelsFromGroup (group);
		levelCount = levels.Count;
		int totalDistance = 0;
		int index = 0;
		for (index = 0; index < levels.Count; index++) {
			totalDistance += levels [index].distance;
		}
		stages.Clear ();
		float subDistance = 0;
		for (index = 0; index < levels.Count; index++) {
			subDistance += levels [index].distance;
			stages.Add (subDistance / totalDistance);
		}
		return totalDistance;
	}

	/// <summary>
	/// Returns the first level whose group matches, or null; callers use it as a group's entry
	/// level.
	/// </summary>
	public LevelInfo GetLevelFromGroup (int group)
	{
		for (int i = 0; i < _levelInfos.Count; i++) {
			if (_levelInfos [i].group == group) {
				return _levelInfos [i];
			}
		}
		return null;
	}

	/// <summary>
	/// All levels of a group in table order, common levels before special ones; the list is empty
	/// when none match.
	/// </summary>
	public List<LevelInfo> GetLevelsFromGroup (int group)
	{
		List<LevelInfo> returnLevels = new List<LevelInfo> ();
		for (int i = 0; i < _levelInfos.Count; i++) {
			if (_levelInfos [i].group == group) {
				returnLevels.Add (_levelInfos [i]);
			}
		}
		return returnLevels;
	}

	private LevelInfo _curLevel;

	/// <summary>
	/// Assigning a level adds its pass time to _time instead of replacing it, which is how
	/// sub-level advances extend the clock; OnEnterLevel and the countdown end later set _time
	/// outright. A Sub level with no name also plays the add-time animation. The value must not be
	/// null, since its fields are read.
	/// </summary>
	public LevelInfo curLevel {
		get { return _curLevel; }
		set {
			_curLevel = value;
			_time += _curLevel.passTime;
			if (_curLevel.levelType == LevelType.Sub && _curLevel.name == null) {
				HUD.instance.PlayAddOrSubTime (_curLevel.passTime);
			}
			if (_subLevelIndex < _subLevelCount - 1) {
				_nextSect = GetLevelFromId (_curLevel.id + 1);
			}
			if (onChangeLevel != null) {
				onChangeLevel (value);
			}
		}
	}

	/// <summary>
	/// Loads the first level of the next group if one exists and otherwise does nothing. _curLevel
	/// is set directly first, and LoadLevel then assigns it again through the setter.
	/// </summary>
	public void GoToNextLevel ()
	{
		new AndroidJavaObject ("com.garrara.caichedazz.nearme.gamecenter.MyUtils").CallStatic ("shoubanner11");
		Debug.Log ("LevelManager  GoToNextLevel");
		if (curLevel == null) {
			return;
		}
		int targetGroup = curLevel.group + 1;
		LevelInfo lv = GetLevelFromGroup (targetGroup);
		if (lv != null) {
			_curLevel = lv;
			LoadLevel (lv);
		}
	}

	/// <summary>
	/// Starts a single-player level: it clears multiplayer mode and totalTime, stops music, opens
	/// the loading panel, makes the level current and loads its scene. OnEnterLevel runs when the
	/// scene arrives.
	/// </summary>
	public void LoadLevel (LevelInfo level)
	{
		new AndroidJavaObject ("com.garrara.caichedazz.nearme.gamecenter.MyUtils").CallStatic ("adkaiguankongzhi", 2);
		isMultiplay = false;
		totalTime = 0f;
		MusicManager.instance.StopMusic ();
		ShowLoading (true);
		curLevel = level;
		StartCoroutine (LoadScene (level));
	}

	/// <summary>
	/// 多人游戏强迫加载关卡
	/// </summary>
	/// <param name="level"></param>
	public void LoadMultiplayLevel (LevelInfo level)
	{
		SetMultiplayLevel (level);
		TSingletonn<NetworkManager>.Instance.Connect ();
	}

	/// <summary>
	/// Turns on multiplayer mode and makes the level current without loading a scene, recording its
	/// scene name for curSceneName.
	/// </summary>
	public void SetMultiplayLevel (LevelInfo level)
	{
		isMultiplay = true;
		totalTime = 0f;

		curLevel = level;
		_curSceneName = curLevel.sceneName;
	}

	/// <summary>
	/// Every client stops music and shows the loading panel, but only the master client starts the
	/// scene load here.
	/// </summary>
	public void LoadMultiplayLevel (bool isMasterClient)
	{
		MusicManager.instance.StopMusic ();
		ShowLoading (true);
		if (isMasterClient) {
			StartCoroutine (LoadMultiplayScene (curLevel));
		}
	}

	/// <summary>
	/// Loads the scene by name through PhotonNetwork.LoadLevel instead of SceneManager.
	/// </summary>
	IEnumerator LoadMultiplayScene (LevelInfo level)
	{
		PhotonNetwork.LoadLevel (level.sceneName);
		yield return null;
	}

	//重玩
	public void ResetLevel ()
	{
		// Replays the current group from its first level after removing LevelCanvas. For group 1,
		// the goal distance that FixedUpdate moved during the tutorial is restored to the group
		// total.
		new AndroidJavaObject ("com.garrara.caichedazz.nearme.gamecenter.MyUtils").CallStatic ("adkaiguankongzhi", 2);
		if (curLevel != null) {
			TSingleton<UIManagerT>.Singleton.DestroyWindow ("LevelCanvas");
			LevelInfo level = GetLevelFromGroup (curLevel.group);
			if (_curLevel.group == 1) {
				curLevel.distance = _totalDistance;
			} else
				if (level.levelType == LevelType.Endless || level.levelType == LevelType.TimeTrial) {
				// lastSpecilLevel packs the layout as three decimal digits for track, scene and
				// time: 123 gives track 1, so Two, scene 2, so Grass, and time 3, which falls
				// through to Night. Other track digits give Single and other scene digits give
				// Rand. This changes the shared level entry in the table.
				int lastSpecilLevel = PlayerData.instance.lastSpecilLevel;
				int trackType = lastSpecilLevel / 100;
				int sceneType = (lastSpecilLevel % 100) / 10;
				int sceneTime = lastSpecilLevel % 10;

				level.trackType = trackType == 1 ? TrackType.Two : TrackType.Single;
				level.sceneType = sceneType == 1 ? SceneType.Town : sceneType == 2 ? SceneType.Grass : sceneType == 3 ? SceneType.Mountain : SceneType.Rand;
				level.sceneTime = sceneTime == 1 ? SceneTime.Sunset : sceneTime == 2 ? SceneTime.Noon : SceneTime.Night;
			}
			LoadLevel (level);
		}
	}

	public string curSceneName {
		get { return _curSceneName;}
	}


	public string _curSceneName;


	/// <summary>
	/// The scene name joins the SceneType and SceneTime names, such as Town_Noon; lucky tasks
	/// always load Grass_Noon.
	/// </summary>
	IEnumerator LoadScene (LevelInfo level)
	{
		new AndroidJavaObject ("com.garrara.caichedazz.nearme.gamecenter.MyUtils").CallStatic ("shoubanner11");
		Debug.Log ("LevelManager  LoadScene");
		new AndroidJavaClass ("com.privivia.ads.InterstitialActivity").CallStatic ("loadInterstitialAd", "GameStart");

		string sceneName = string.Empty;
		sceneName = level.sceneType.ToString () + "_" + level.sceneTime.ToString ();
		if (PlayerData.instance.onLuckyTask) {
			sceneName = "Grass_Noon";
		}
		SceneManager.LoadScene (sceneName);
		yield return null;
	}

	public bool isLoading {
		get { return _isLoading;}
	}

	/// <summary>
	/// true opens LoadingPanel and keeps a reference to it; false closes that panel and opens
	/// LevelCanvas, so a true call must come first. Both cases set _isLoading.
	/// </summary>
	private void ShowLoading (bool bVisible)
	{
		_isLoading = true;
		if (bVisible) {
			loadingPanel = TSingleton<UIManagerT>.Singleton.ShowWindow ("LoadingPanel");
		} else {
			loadingPanel.GetGameObject ().GetComponent<LevelLoding> ().OnClose ();
			loadingPanel = TSingleton<UIManagerT>.Singleton.ShowWindow ("LevelCanvas");
		}
	}

	/// <summary>
	/// Shows countDownSprites[number] in the CountDown window. 0 is drawn wider, 164 by 99, in
	/// green; other numbers are 82 by 99 in white. A negative number closes the window, and a
	/// non-negative number must fall within the sprite array.
	/// </summary>
	public void ShowCountDown (int number)
	{
		WPanelInterface window = TSingleton<UIManagerT>.Singleton.ShowWindow ("CountDown");
		GameObject panel = window.GetGameObject ();
		if (panel != null) {
			Image img = panel.GetComponent<Image> ();
			if (img != null) {
				if (number >= 0) {
					img.gameObject.SetActive (true);
					img.sprite = UIManager.instance.hud.countDownSprites [number];
					if (number == 0) {
						img.rectTransform.sizeDelta = new Vector2 (164, 99);
						img.color = Color.green;
					} else {
						img.rectTransform.sizeDelta = new Vector2 (82, 99);
						img.color = Color.white;
					}
				} else {
					panel.GetComponent<WWindowDestroy> ().OnClose ();
				}
			}
		}
	}

	public int goldCollection {
		get { return _gold; }
	}

	/// <summary>
	/// Adds one gold; goldCollection becomes the prize in Gold levels.
	/// </summary>
	public void AddGold ()
	{
		_gold++;
	}

	/// <summary>
	/// Adds the value to the timer as given, so a negative value takes time off, and plays the
	/// matching HUD animation.
	/// </summary>
	public void AddTime (float addValue)
	{
		_time += addValue;
		HUD.instance.PlayAddOrSubTime (addValue);
	}
}
