/*
 * Simulates the player's motorbike riding forward along world Z, turning a throttle, brake and
 * steering state into speed, lean, lateral drift, gear, engine RPM, sounds, gauges and crash
 * handling. Start picks the vehicle configuration from PlayerData flags, derives maxSpeed,
 * acceleration and braking from it, and sets lights by scene time. Each Update restores the saved
 * local position, changes moveSpeed (m/s), clamps the bike to the terrain borders, runs gear
 * selection and then the engine model, whose torque and gear feed the next frame's acceleration,
 * and finally moves and leans the bike. FixedUpdate turns input edges into hand animations and
 * turns speed and RPM changes into needle rotations. OnTriggerEnter handles coins and collisions
 * with other vehicles; Crash ends play and Reset restarts it, with a blink period during which
 * triggers are ignored.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using TMPro;

public class BikeControlEx : MonoBehaviour
{
    /// <summary>
    /// Receives the wheel RPM every Update and is set to zero once the game is finished.
    /// </summary>
    private RealisticEngineSound _soundEngine;
    public Transform bikeSteer;

    public GameObject spotLight;

    public GameObject dashboardlight;

    CameraShaker _cameraShaker;
    CameraControl _cameraControl;

    public AnimationTools handAnimation;

    [HideInInspector]
    public bool crash;

    /// <summary>
    /// Compared against speedKmh at the terrain borders, so it is in km/h; baseSpped is in m/s and
    /// is both the starting speed and the floor after a border hit.
    /// </summary>
    public float crashSpeed = 96;
    public float baseSpped = 8;

    /// <summary>
    /// Overwritten in Start from the vehicle's speed attribute; held in m/s.
    /// </summary>
    public float maxSpeed = 80.0f;

    /// <summary>
    /// Floor for braking and target for coasting, in m/s.
    /// </summary>
    float _minSpeed = 8;

    Transform _trans;
    Vector3 _initPos;

    public float maxHorSpeed = 5;

    public float maxSteerAngle = 30;

    public float maxTurn = 1.5f;

    public float halfWidth = 2;

    public float frontLength = 7;

    /// <summary>
    /// Adds 500 * 0.002 = 1 to the lean target computed in Update.
    /// </summary>
    float _handing = 500;

    float _motorRotationDamping = 10;

    float _accel;
    float _steer;
    /// <summary>
    /// Base X/Y Euler angles of the handle, kept fixed while the steering angle is written into Z
    /// or Y.
    /// </summary>
    float _steelRotationX;
    float _steelRotationY;

    public bool rotateHandleAroundZ;
    public float handleRotateAmount;

    Rigidbody _myRigidbody;

    Renderer[] _allRenderers;

    Vector3 _cameraTransOffset;

    Vector3 _cameraRotOffset;

    // fell down to left or right road.
    public bool isScrapingLeft;
    /// <summary>
    /// Cleared at the start of every Update and set only while pressed against a border and still
    /// steering into it.
    /// </summary>
    public bool isScrapingRight;

    /// <summary>
    /// Only the first instance to run Awake is stored; later instances leave it unchanged.
    /// </summary>
    static BikeControlEx _instance;
    public static BikeControlEx instance
    {
        get
        {
            return _instance;
        }
    }

    VehicleInfo _curVehicleInfo;
    public VehicleCfgInfo _curVehicleCfg;

    /// <summary>
    /// lastLocalPos is written back to localPosition on the first Update, so the newbie offset of
    /// +2 on X takes effect there.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            _trans = transform;

            if (PlayerData.instance.newBie)
            {
                lastLocalPos = transform.localPosition + new Vector3(2,0,0);
            }
            else
            {
                lastLocalPos = transform.localPosition;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // Only Y is reused, by ResetCamera.
        _initPos = transform.position;

        _curVehicleInfo = PlayerData.instance.curVehicle;

        // Same priority as GetCurAttr: newbie, free bike, lucky task, then the owned vehicle.
        if (PlayerData.instance.newBie || PlayerData.instance.newBieBuyMotor)
        {
            _curVehicleCfg = VehicleManager.instance.GetNewBieVehicleInfo();
        }
        else if (PlayerData.instance.UseFreeBike)
        {
            _curVehicleCfg = VehicleManager.instance.GetFreeVehicleInfo();
        }
        else if (PlayerData.instance.onLuckyTask)
        {
            _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(PlayerData.instance.luckyMotorId);
        }
        else
        {
            _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(_curVehicleInfo.id);
        }

        // Fallback used when the inspector leaves the array empty; index 0 to 4, with curGear
        // starting at 2.
        if (GearRatio.Length == 0)
        {
            GearRatio = new float[] { 25.985f, 19.917f, 18.15f, 5.955f, 4.0f };
        }

        // GetCurAttr divides by the factor, so multiplying back gives the configured speed in
        // km/h, which becomes the speedometer's full scale, while maxSpeed keeps the m/s value.
        float maxMotorSpeed = (GetCurAttr(VehicleAttr.Speed) * GlobalConfig.MS_TO_KMH_FACTOR);
        moveSpeed = baseSpped;
		maxSpeed = maxMotorSpeed / GlobalConfig.MS_TO_KMH_FACTOR;
		_maxAnalogSpeedIndicatorValue = maxMotorSpeed;

        // The acceleration set next is FinalGearRatio * EngineTorqueConstant * mSpeedTorqueCoeff *
        // maxSpeed / 140; with the defaults 5.5 * 30 * 0.00017 = 0.02805, scaled by maxSpeed /
        // 140.
        _maxAnalogRpmIndicatorValue = MaxEngineRPM;

		// fix acc.
		// 140 is max speed in km/h.
		acceleration = FinalGearRatio * EngineTorqueConstant * mSpeedTorqueCoeff * maxSpeed / 140.0f;

        // Used in Update as deceleration in m/s per second while braking.
        braking = GetCurAttr(VehicleAttr.Security);

        // Collected once so StartBlink can toggle every renderer under the bike.
        _allRenderers = _trans.GetComponentsInChildren<Renderer>();

        _cameraControl = gameObject.GetComponent<CameraControl>();

        _cameraShaker = Camera.main.GetComponent<CameraShaker>();
       _cameraTransOffset =  transform.position - Camera.main.transform.position;
        _cameraRotOffset = transform.rotation.eulerAngles - Camera.main.transform.rotation.eulerAngles;

        _myRigidbody = transform.GetComponent<Rigidbody>();

        // Saved so ResetCamera can put the handle back after a crash.
        _steerRotation = bikeSteer.localRotation;
        _steelRotationX = _steerRotation.eulerAngles.x;
        _steelRotationY = _steerRotation.eulerAngles.y;

        // Gauges are turned afterwards only by relative deltas in FixedUpdate.
        if (analogSpeedIndicator != null)
		{
			_initSpeedIndicatorRotation = analogSpeedIndicator.localEulerAngles;
		}
		if (analogRpmIndicator != null)
        {
            _initRpmIndicatorRotation = analogRpmIndicator.localEulerAngles;
        }

        _soundEngine = gameObject.GetComponentInChildren<RealisticEngineSound>();
        // Engine sound RPM range matches GetWheelRPM's scale, e.g. a 140 km/h bike gives 840.
        _soundEngine.maxRPMLimit = GetMaxWheelRPM();

        LoadGlove();

        LevelInfo curLevel = LevelManager.instance.curLevel;
        MeshRenderer meshRenderer = bikeSteer.GetComponent<MeshRenderer>();
        // At dusk or night the headlight and dashboard light are switched on and the handle
        // materials emit white; otherwise they are switched off and emission is black.
        if (curLevel.sceneTime == SceneTime.Dusk ||
            curLevel.sceneTime == SceneTime.Night)
        {
            spotLight.SetActive(true);
            if (dashboardlight != null)
            {
                dashboardlight.SetActive(true);
            }
            for (int i = 0; i < meshRenderer.materials.Length; i++)
            {
                meshRenderer.materials[i].SetColor("_EmissionColor", Color.white);
            }
        }
        else
        {
            for (int i = 0; i < meshRenderer.materials.Length; i++)
            {
                meshRenderer.materials[i].SetColor("_EmissionColor", Color.black);
            }
            spotLight.SetActive(false);
            if (dashboardlight != null)
            {
                dashboardlight.SetActive(false);
            }
        }

        if (gearDisplay != null)
        {
            gearDisplay.text = "1";
        }
        if (kmhDisplay != null)
        {
            kmhDisplay.text = Mathf.CeilToInt(speedKmh) + string.Empty;
        }
    }

    /// <summary>
    /// Disables the engine sound on the object found by that name, not through _soundEngine.
    /// </summary>
    public void StopMotoSound()
    {
        GameObject.Find("i4_german").GetComponent<RealisticEngineSound>().enabled = false;
    }

    /// <summary>
    /// Texture path comes from the glove config of the glove currently in use; Resources.Load
    /// returns null when nothing exists at that path.
    /// </summary>
    void LoadGlove()
    {
        var renderer = handAnimation.GetComponentInChildren<SkinnedMeshRenderer>();
        GloveCfgInfo gloveInfo = GloveManager.instance.GetGloveInfo( PlayerData.instance.curUseGlove);

        Texture texture = Resources.Load<Texture>("textures/gloves/" + gloveInfo.texture);

        renderer.material.SetTexture("_MainTex", texture);
    }

    /// <summary>
    /// Linear map from km/h to needle angle; e.g. max angle 270 and full scale 140 put 70 km/h at
    /// 135 degrees.
    /// </summary>
    float speedIndicatorRotate
    {
        get
        {
			return speedKmh * (analogSpeedIndicatorMaxAngle / _maxAnalogSpeedIndicatorValue);
        }
    }

    /// <summary>
    /// Same linear map for RPM, with MaxEngineRPM as full scale.
    /// </summary>
    float rpmIndicatorRotate
    {
        get
        {
            return curRpm * (analogRpmIndicatorMaxAngle / _maxAnalogRpmIndicatorValue);
        }
    }

    /// <summary>
    /// Special modes use the config's max value; otherwise the value is interpolated from start
    /// toward max by upgrade level, e.g. start 100, max 200, max level 10, level 3 gives 100 + 3 *
    /// 100 / 10 = 130, then divided by the km/h factor.
    /// </summary>
    public float GetCurAttr(VehicleAttr attrType)
    {
        if (PlayerData.instance.newBie || PlayerData.instance.newBieBuyMotor)
        {
            var vehicleCfgInfo = VehicleManager.instance.GetNewBieVehicleInfo();
            return vehicleCfgInfo.maxAttr[(int)attrType] / GlobalConfig.MS_TO_KMH_FACTOR;
        }
        else if (PlayerData.instance.UseFreeBike)
        {
            var vehicleCfgInfo = VehicleManager.instance.GetFreeVehicleInfo();
            return vehicleCfgInfo.maxAttr[(int)attrType] / GlobalConfig.MS_TO_KMH_FACTOR;
        }
        else if (PlayerData.instance.onLuckyTask)
        {
            var vehicleCfgInfo = VehicleManager.instance.GetVehicleInfo(PlayerData.instance.luckyMotorId);
            return vehicleCfgInfo.maxAttr[(int)attrType] / GlobalConfig.MS_TO_KMH_FACTOR;
        }
        else
        {
            return (_curVehicleCfg.startAttr[(int)attrType] +
            (int)(_curVehicleInfo.attrLevel[(int)attrType]) * (_curVehicleCfg.maxAttr[(int)attrType] - _curVehicleCfg.startAttr[(int)attrType]) / _curVehicleCfg.maxLevelAttr[(int)attrType]) / GlobalConfig.MS_TO_KMH_FACTOR;
        }
    }

    /// <summary>
    /// Runs only while the game is not finished; animations fire only when an input changes, not
    /// every step.
    /// </summary>
    void FixedUpdate()
    {
        if (GameStateManager.state == GameState.Finished)
        {
            return;
        }

        if (_oldGasPressed != _gasPressed)
        {
            handAnimation.Trigger("GasPressed", _gasPressed);
            _oldGasPressed = _gasPressed;
        }

        // A brake animation plays only on press; release just records the new state.
        if (_oldBrakePressed != _brakePressed)
        {
            if (_brakePressed)
            {
                handAnimation.Trigger("BrakePressed");
            }
            _oldBrakePressed = _brakePressed;
        }

        // Transform.Rotate is relative, so only the difference from the last applied angle is
        // turned.
        if (analogSpeedIndicator != null && speedIndicatorRotate != _prevSpeedIndicatorRotate)
		{
			analogSpeedIndicator.Rotate(Vector3.forward, speedIndicatorRotate-_prevSpeedIndicatorRotate);
			_prevSpeedIndicatorRotate = speedIndicatorRotate;
		}

        if (analogRpmIndicator != null && rpmIndicatorRotate != _prevRpmIndicatorRotate)
        {
            analogRpmIndicator.Rotate(Vector3.forward, rpmIndicatorRotate - _prevRpmIndicatorRotate);
            _prevRpmIndicatorRotate = rpmIndicatorRotate;
        }
    }

    void ProcessEffect()
    {
	}

	bool _oldGasPressed;
	bool _gasPressed;
	bool _brakePressed;
    /// <summary>
    /// Re-arms the border-hit penalty; cleared on a hit and set again only once the bike is back
    /// inside both borders by halfWidth.
    /// </summary>
    bool _canPlayHit;
	float _accelInput;
	public float strafe;
	public bool gasPressed
	{
		get
		{
			return _gasPressed;
		}
		set
		{
            _gasPressed  = value;
		}
	}

	public bool brakePressed
	{
		get
		{
			return _brakePressed;
		}
		set
		{
			_brakePressed  = value;
		}
	}

	/// <summary>
	/// Getter clamps to 0..1 while the setter stores the raw value, so 1.4 reads back as 1.
	/// </summary>
	public float accelInput
	{
		get
		{
			return Mathf.Clamp(_accelInput, 0, 1);
		}
		set
		{
			_accelInput = value;
		}
	}

    public float accel
    {
        get { return _accel; }
        set { _accel = value; }
    }

	float _vehicleHitTimer;

    /// <summary>
    /// Saved after each movement and restored at the start of the next Update, undoing outside
    /// changes to localPosition while no vehicle hit is active.
    /// </summary>
    Vector3 lastLocalPos;

    bool _oldBrakePressed;

    float _curShakeWithBrake;

    // Update is called once per frame
    void Update()
    {
        // Once finished, the engine sound is silenced and no movement or physics runs.
        if (GameStateManager.state == GameState.Finished)
        {
            _soundEngine.engineCurrentRPM = 0;
            return;
        }

		_soundEngine.engineCurrentRPM = GetWheelRPM();

		isScrapingLeft = false;
		isScrapingRight = false;
		// During a vehicle-hit recovery the position is not restored and input does not change
		// speed, so the hit nudge and matched speed stay for that period.
		if ( !_hasHitVehicle )
		{
            if (!GlobalConfig.DEBUG)
            {
                _trans.localPosition = lastLocalPos;
            }

            if (brakePressed)
            {
                // e.g. braking 10 and deltaTime 0.02 removes 0.2 m/s per frame, never below
                // _minSpeed.
                moveSpeed = Mathf.Max(moveSpeed - braking*Time.deltaTime, _minSpeed);
            }
            else if (gasPressed )
            {
				// Drag falls linearly from 1 at rest to 0.3 at maxSpeed, e.g. 0.65 at half speed;
				// gain also scales with engine torque, the current gear ratio and the tilt
				// penalty, and is negative when the engine model returns negative torque.
				float dragFactor = 1 - 0.7f * (moveSpeed / maxSpeed);
				float produceSpeed = mEngineProducedTorque * GearRatio[curGear] * acceleration * Time.deltaTime * dragFactor * curTiltEffectOnSpeed;
				moveSpeed += produceSpeed;

                if ( moveSpeed >= maxSpeed )
                {
                    moveSpeed = maxSpeed;
                }
            }
            else
            {
                // Coasting moves speed toward _minSpeed at 2 m/s per second; newbie mode keeps its
                // speed.
                if (!PlayerData.instance.newBie)
                {
                    moveSpeed = Mathf.MoveTowards(moveSpeed, _minSpeed, Time.deltaTime * 2);
                }
            }
        }

        if (!_canPlayHit)
        {
            if (posX > GlobalConfig.LEFT_BORDER_TERRAIN + halfWidth
                && posX < GlobalConfig.RIGHT_BORDER_TERRAIN - halfWidth) {
                _canPlayHit = true;
            }
        }

		// boundaries of terrain.
        if ( posX < GlobalConfig.LEFT_BORDER_TERRAIN )
		{
            // Beyond the left border: above crashSpeed the bike crashes; otherwise it is pinned to
            // the border and, once per contact, loses 13 * 2.5 = 32.5 m/s (not below baseSpped)
            // and shakes the camera.
            if( speedKmh > crashSpeed ) {
                Crash();
            } else {
                SoundManger.instance.PlayFrictionSound(true);
                _trans.position = new Vector3(GlobalConfig.LEFT_BORDER_TERRAIN, _trans.position.y, posZ);
                if (_canPlayHit)
                {
                    if (!PlayerData.instance.newBie)
                    {
                        moveSpeed = Mathf.Max(baseSpped, moveSpeed - 13 * 2.5f);
                    }

                    _canPlayHit = false;
                    _cameraShaker.CrashWithSpeed(moveSpeed * GlobalConfig.MS_TO_KMH_FACTOR);
                }

                // Negative steering points toward the left border.
                if (steerAmount < 0)
                {
                    isScrapingLeft = true;
                }
            }
		}
		else if ( posX > GlobalConfig.RIGHT_BORDER_TERRAIN )
		{
            // Mirror of the left-border case, with positive steering toward the right.
            if (speedKmh > crashSpeed)
            {
                Crash();
            }
            else
            {
                SoundManger.instance.PlayFrictionSound(true);
                _trans.position = new Vector3(GlobalConfig.RIGHT_BORDER_TERRAIN, _trans.position.y, posZ);
                if (_canPlayHit)
                {
                    if (!PlayerData.instance.newBie)
                    {
                        moveSpeed = Mathf.Max(baseSpped, moveSpeed - 13 * 2.5f);
                    }

                    _canPlayHit = false;
                    _cameraShaker.CrashWithSpeed(moveSpeed * GlobalConfig.MS_TO_KMH_FACTOR);
                }
                if (steerAmount > 0)
                {
                    isScrapingRight = true;
                }
            }
		}
		else
		{
			SoundManger.instance.PlayFrictionSound(false);
        }

		// Steering at speed reduces throttle gain, e.g. 100 km/h at full steer gives 1 - 0.5 = 0.5
		// and 200 km/h or more gives 0; used by the next frame's gas step.
		curTiltEffectOnSpeed = (1 - Mathf.Min(1, (0.005f * speedKmh) * Mathf.Abs(steerAmount)));

		// Gear runs before the engine so a shift made here freezes this frame's engine update via
		// changingGear.
		HandleGear();
		HandleEngineSimulation();


		if ( gearDisplay != null)
		{
			gearDisplay.text = curGear.ToString();
		}

		if ( kmhDisplay != null)
		{
            kmhDisplay.text = Mathf.CeilToInt(speedKmh) + string.Empty;
        }

        // Vehicle-hit recovery lasts just over half a second.
        if (_hasHitVehicle)
        {
            _vehicleHitTimer += Time.deltaTime;
            if (_vehicleHitTimer > 0.5f)
            {
                _hasHitVehicle = false;
                _vehicleHitTimer = 0;
            }
        }

        if (!crash)
        {
            // Lean target grows with speed and steering, e.g. moveSpeed 25 and steerAmount 1 give
            // (10 + 1 + 1) = 12.
            float finalMax = (10 + (moveSpeed - 15) * 0.1f + _handing * 0.002f) * steerAmount * 1;
            motorRotation = Mathf.Lerp(motorRotation, finalMax, _motorRotationDamping * Time.deltaTime);

            // While recovering from a hit, a right-side hit keeps lean at or below zero and a back
            // hit at or above zero.
            if (_hasHitVehicle)
            {
                if (_vehicleHitLocation == HitLocation.Right)
                {
                    motorRotation = Mathf.Min(0, motorRotation);
                }
                else if (_vehicleHitLocation == HitLocation.Back)
                {
                    motorRotation = Mathf.Max(0, motorRotation);
                }
            }

            // Lateral drift follows lean; forward motion is moveSpeed along world Z.
            strafe = motorRotation * 0.8f * Time.deltaTime;
            _trans.position += new Vector3(strafe, 0, moveSpeed * Time.deltaTime);

            lastLocalPos = _trans.localPosition;

            // Replaces the whole rotation with a roll opposite to the lean sign.
            _trans.rotation = Quaternion.Euler(0, 0, -motorRotation * 0.8f);

            // Handle turns up to 10 degrees per unit of steering, eased at rate 10.
            handleRotateAmount = Mathf.Lerp(handleRotateAmount, steerAmount * 10, 10 * Time.deltaTime);
            if (rotateHandleAroundZ)
            {
                bikeSteer.localRotation = Quaternion.Euler(_steelRotationX, _steelRotationY, handleRotateAmount);
            }
            else
            {
                bikeSteer.localRotation = Quaternion.Euler(_steelRotationX, handleRotateAmount, 0);
            }
        }

        // While braking, extra shake eases toward (speedKmh - 20) * 5, e.g. 400 at 100 km/h, and
        // drops to zero on release.
        _curShakeWithBrake = brakePressed ? Mathf.Lerp(_curShakeWithBrake, (speedKmh - 20) * 5, 1 * Time.deltaTime) : 0;
        _cameraShaker.ShakeWithSpeed(speedKmh + _curShakeWithBrake);

    }

    float steer2;

    float motorRotation;

    float flipRotate;

	public float speedKmh 
	{
		get
		{
			return moveSpeed*GlobalConfig.MS_TO_KMH_FACTOR;
		}
	}

	/// <summary>
	/// Forward speed in m/s; speedKmh derives from it.
	/// </summary>
	public float moveSpeed { get; set; }

	float curTiltEffectOnSpeed;

    public Transform analogRpmIndicator;

    public float analogRpmIndicatorMaxAngle;

	float _maxAnalogRpmIndicatorValue;

    public TextMeshPro kmhDisplay;

    public TextMeshPro gearDisplay;

    Vector3 _initRpmIndicatorRotation;

    float _prevRpmIndicatorRotate;

    float _prevSpeedIndicatorRotate;

	public Transform analogSpeedIndicator;

	/// <summary>
	/// Left at zero, the speed needle never moves.
	/// </summary>
	public float analogSpeedIndicatorMaxAngle = 0f;

	float _maxAnalogSpeedIndicatorValue;

	Vector3 _initSpeedIndicatorRotation;

	/// <summary>
	/// True for about 0.05 s after a shift; blocks the engine update and cuts throttle torque.
	/// </summary>
	bool changingGear = false;
    bool handlingChangingGear;

    private Vector3 _hitPos;
    private bool _hasHitVehicle;
    private HitLocation _vehicleHitLocation = HitLocation.Back;
    /// <summary>
    /// While true, OnTriggerEnter ignores coins and vehicles.
    /// </summary>
    private bool _isBlink;
    private Quaternion _steerRotation;
  
    /// <summary>
    /// Negative steers left, positive right.
    /// </summary>
    public float steerAmount;

    public Vector3 position
    {
        get { return _trans.position; }
    }

    /// <summary>
    /// Vehicles are classified by Z: opposite lane crashes; one whose front is behind the bike is
    /// overtaken and deactivated; one whose front lies within the bike's frontLength is a side
    /// contact; anything further ahead is a rear-end hit.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (GameStateManager.state == GameState.Finished || _isBlink)
        {
            return;
        }

        if (other.tag.Equals("Coin"))
        {
            OnEatCoin(other.transform);
            return;
        }
        VehicleObject hitVehicle = other.GetComponent<VehicleObject>();

        if (hitVehicle == null)
        {
            return;
        }

        if (PlayerData.instance.newBie)
        {
            // Newbie mode treats every vehicle contact as a slow hit.
            HitVechileSlowly(hitVehicle, 13);
            return;
        }

        _hitPos = position;
        // Keeps the hit point's Y and Z but zeroes X for the position restored later.
        lastLocalPos = _hitPos + new Vector3(-_hitPos.x,0,0);
        // overtake
        if (hitVehicle.isOnOppositeLane)
        {
            Crash();
        }
        else if (hitVehicle.posZ + hitVehicle.frontLength < posZ)
        {
            hitVehicle.Deactivate(true);

        }
        else if (hitVehicle.posZ + hitVehicle.frontLength < (posZ + frontLength))
        {
            // 50 km/h converted to m/s: closing faster than that crashes, otherwise speed drops to
            // the other vehicle's minus 4 km/h.
            if (moveSpeed > hitVehicle.curSpeed + 50.0f * GlobalConfig.oneOverMsToKmhFactor)
            {
                Crash();
            }
            else
            {
                HitVechileSlowly(hitVehicle, 4);
            }
        }
        else
        {
            if (moveSpeed > hitVehicle.curSpeed + 50.0f * GlobalConfig.oneOverMsToKmhFactor)
            {
                Crash();
            }
            else
            {
                HitVechileSlowly(hitVehicle, 13);
            }
        }
    }

    /// <summary>
    /// The coin's parent must hold the SpawnPool that spawned it, since despawning goes through it.
    /// </summary>
    void OnEatCoin(Transform coinTrans)
    {
        LevelManager.instance.AddGold();
        SoundManger.instance.PlayEatCoinSound();
        UIManager.instance.hud.PlayGoldEffect(Camera.main.WorldToScreenPoint(coinTrans.position));
        coinTrans.parent.GetComponent<PathologicalGames.SpawnPool>().Despawn(coinTrans);
    }

    /// <summary>
    /// Called by name by iTween when the newbie knock-back finishes.
    /// </summary>
    void NewBieHitEnd()
    {
        UINewBie.instance.HiteModelCar();
    }

    /// <summary>
    /// Newbie mode ends play and tweens the bike 15 units back over 2 s; otherwise the bike takes
    /// the other vehicle's speed minus speedDecrease km/h (not below 0) and is nudged away from the
    /// side it hit.
    /// </summary>
    void HitVechileSlowly(VehicleObject vehicle, float speedDecrease)
    {
        SoundManger.instance.PlayLowcrashSound();

        _cameraShaker.CrashWithSpeed(speedKmh);

        if (PlayerData.instance.newBie)
        {
            GameStateManager.state = GameState.Finished;
            lastLocalPos = _trans.position + new Vector3(0, 0, -15);
            iTween.MoveTo(gameObject, iTween.Hash("position", lastLocalPos,
               "time", 2f,
               "easeType", iTween.EaseType.easeOutCirc,
               "oncomplete", "NewBieHitEnd",
               "oncompletetarget", gameObject));
            return;
        }

        moveSpeed = Mathf.Max(0, vehicle.curSpeed - speedDecrease * GlobalConfig.oneOverMsToKmhFactor);
        _hasHitVehicle = true;
        vehicle.hasBeenHit = true;
		// Bike's mid-length still behind the vehicle's rear means a back hit; otherwise the X
		// comparison picks right or left.
		if ( position.z + frontLength*0.5f < vehicle.posZ - vehicle.backLength )
		{
            _trans.position = _hitPos - new Vector3(0, 0, 0.5f);
            _vehicleHitLocation = HitLocation.Back;
        }
		else if ( posX > vehicle.posX )
		{
            _trans.position = _hitPos + new Vector3(0.35f, 0, 0);
            _vehicleHitLocation = HitLocation.Right;
        }
        else
        {
            _trans.position = _hitPos - new Vector3(0.35f, 0, 0);
            _vehicleHitLocation = HitLocation.Left;
        }

        Debug.Log("moveSpeed:" + moveSpeed + ",hitLocation:" + _vehicleHitLocation);
    }

    public float posX
    {
        get
        {
            return _trans.position.x;
        }
    }

    public float posZ
    {
        get
        {
            return _trans.position.z;
        }
    }

    /// <summary>
    /// Setting crash stops movement and lean in Update, and the Finished state stops Update,
    /// FixedUpdate and triggers until Reset.
    /// </summary>
    void Crash()
    {
        ++PlayerData.instance.totalCrash;
        crash = true;
        LevelManager.instance.OnBikeCrash();

        SoundManger.instance.PlayCrashSound();
        UIManager.instance.hud.PlayCrashEffect();
        _cameraControl.Push();

        GameStateManager.state = GameState.Finished;

        UIManager.instance.hud.GameOver(true);
    }

    public void ShowEnd()
    {
        _cameraControl.ShowEnd();
    }

    /// <summary>
    /// Waits a frame before resuming play, then hides and shows all renderers five times at 0.12 s
    /// each, about 1.2 s of trigger immunity.
    /// </summary>
    IEnumerator StartBlink()
    {
        yield return new WaitForEndOfFrame();
        GameStateManager.state = GameState.Running;

        var blinkCount = 0;
        _isBlink = true;
        while (blinkCount <= 4)
        {
            for (var i = 0; i < _allRenderers.Length; i++)
            {
                _allRenderers[i].enabled = false;
            }
            yield return new WaitForSeconds(0.12f);

            for (var i = 0; i < _allRenderers.Length; i++)
            {
                _allRenderers[i].enabled = true;
            }
            yield return new WaitForSeconds(0.12f);
            blinkCount++;
        }
        _isBlink = false;
    }
  
    /// <summary>
    /// Acts only after a crash: puts the bike at X 1.5 and its initial Y at the current Z and
    /// clears lean and steering.
    /// </summary>
    public void ResetCamera()
    {
        if (crash)
        {
            _cameraControl.Reset();
            _trans.position = new Vector3(1.5f, _initPos.y, posZ);
            motorRotation = 0;
            steerAmount = 0;
            bikeSteer.localRotation = _steerRotation;
            crash = false;
        }        
    }

    /// <summary>
    /// Parses km/h text into m/s; float.Parse throws on text it cannot read and uses the current
    /// culture.
    /// </summary>
    public float GetCurMoveSpeed(string curSpeed)
    {
        return float.Parse(curSpeed) / GlobalConfig.MS_TO_KMH_FACTOR;
    }

    /// <summary>
    /// State returns to Running only one frame later inside StartBlink.
    /// </summary>
    public void Reset(float curmoveSpeed = 8.0f)
    {
        ResetCamera();
        moveSpeed = curmoveSpeed;
        StartCoroutine(StartBlink());
    }

	/// <summary>
	/// Indexed by curGear.
	/// </summary>
	public float[] GearRatio;

	public float curRpm;

    /// <summary>
    /// Skipped during a shift, so RPM and torque hold their last values; RPM never drops below
    /// MinEngineRPM here.
    /// </summary>
    void HandleEngineSimulation()
	{
        if (!changingGear)
        {
            curRpm = GetEngineRPM();

            if (curRpm < MinEngineRPM)
            {
                curRpm = MinEngineRPM;
            }

            if (curGear == 1)
            {
                mEngineEngineRadDiff = 0;
            }
            else
            {
                // Frame-to-frame RPM change in rad/s, clamped to ±10, so inertial torque stays
                // within ±300.
                mEngineEngineRadDiff = Mathf.Clamp(RpmToRds(curRpm - prevRpm), -10.0f, 10.0f);
            }

            mEngineProducedTorque = CalculateEngineTorque();
            prevRpm = curRpm;
        }
	}

    float EngineTorqueConstant = 30f;
    float mSpeedTorqueCoeff = 0.00017f;

    float mEngineProducedTorque;
    float mEngineDampingTorque;
    float mEngineInertialTorque;
    float mEngineEngineRadDiff;

    float CalculateEngineTorque()
    {
        // Calculate Engine Damping Torque
        float currentRpmInRads;

        // e.g. 6000 rpm is about 628.3 rad/s, giving damping 0.2 * 629.3, roughly 125.9.
        currentRpmInRads = RpmToRds(curRpm);

        // EngineFriction is in NewtonMeters per rad. We need to calculate the newton meters applied to the crankshaft by the engine.
        mEngineDampingTorque = EngineFriction * currentRpmInRads + EngineFriction * 1.0f;

        // If the engine is not being fed with gas, it should ultimately stall. (When idle and not using the clutch).
        if (curRpm < MinEngineRPM + 20.0f && curRpm > -MinEngineRPM)
        {
            //If the engine is idling, it should still be producing a bit of torque to keep it from stalling.
            mEngineDampingTorque = 0;
        }

        // Calculate Engine Inertia Torque

        if (curGear == 1)
        {
            // If this happens, the engine has no load since the clutch pressure plate and clutch disc speed is 0, therefore there is no inertia to applying on the crankshaft.
            mEngineInertialTorque = 0;
        }
        else
        {
            mEngineInertialTorque = mEngineEngineRadDiff * 30.0f;
        }

        // Gas Pedal provides 0.0f to 1.0f.
        float gasAccel = _gasPressed ? 1 : 0;

        if (curRpm > MaxEngineRPM || changingGear)
        {
            gasAccel = 0;
        }

        // With throttle the damping cancels, leaving MaxEngineTorque minus inertia; without it
        // torque is negative: minus damping minus inertia.
        return (MaxEngineTorque + mEngineDampingTorque) * gasAccel - mEngineDampingTorque - mEngineInertialTorque;
    }

    /// <summary>
    /// Only gears above 1 shift automatically, picking the gear that keeps engine RPM under
    /// MaxEngineRPM - 100.
    /// </summary>
    void HandleGear()
    {
        // Starts the reset coroutine once per shift.
        if (changingGear && !handlingChangingGear)
        {
            handlingChangingGear = true;
            StartCoroutine(HandleChangingGear());
        }

        if (!changingGear)
        {
            if (curGear > 1)
            {
                // Wheel RPM scaled by final drive and GearRpmRatio, e.g. 100 km/h gives 600 * 5.5
                // * 0.5 = 1650.
                float curWheelRpm = GetWheelRPM() * FinalGearRatio * GearRpmRatio;
                if (curWheelRpm > 10)
                {
                    // With the default ratios: 1650 needs 11900 / 1650 ≈ 7.21, and index 2 (18.15)
                    // is the first from the top above it, so gear 3; 20 km/h finds no ratio above
                    // 36.06 and stays at gear 2; 200 km/h gives 3.61, matched at index 3, so gear
                    // 4.
                    float desiredGearRatio = (MaxEngineRPM - 100) / curWheelRpm;

                    int desiredGear = 2;
                    for (int i = GearRatio.Length - 2; i > 1; i--)
                    {
                        if (GearRatio[i] > desiredGearRatio)
                        {
                            desiredGear = i + 1;
                            break;
                        }
                    }

                    ShiftGear(desiredGear);
                }
            }
        }
    }

	IEnumerator HandleChangingGear()
    {
        yield return new WaitForSeconds(0.05f);
        changingGear = false;
        handlingChangingGear = false;
	}

	float prevRpm;

    /// <summary>
    /// Out-of-range gears are ignored; mClutchEffect is raised even when the gear does not change,
    /// and since HandleGear calls this on every non-shifting frame, GetEngineRPM takes its
    /// smoothing branch.
    /// </summary>
    void ShiftGear(int gear)
    {
        if (gear >= GearRatio.Length || gear < 0)
        {
            return;
        }

        mClutchEffect = true;

        // Only shift if the gear is different.
        if (gear != curGear)
        {
            curGear = gear;
            changingGear = true;
			handAnimation.Trigger("Cluth");
        }
    }

    bool mClutchEffect;
	bool mClutchRpmSmooth;
    float mRpmForInternalUsage;
    /// <summary>
    /// Gear 1 integrates torque over inertia; higher gears derive RPM from wheel speed, e.g. 100
    /// km/h in gear 3 gives 600 * 5.955 * 5.5 * 0.5 ≈ 9826.
    /// </summary>
    float GetEngineRPM()
	{
        float calcRpm = 0;
		if (curGear == 1)
        {
			calcRpm = RdsToRpm(((mEngineProducedTorque / EngineInertia) * Time.deltaTime)) + prevRpm;
			mRpmForInternalUsage = calcRpm;
        }
        else
        {
            calcRpm = GetWheelRPM() * GearRatio[curGear] * FinalGearRatio * 0.5f;

            // Follows wheel-derived RPM directly when within 1000 and no smoothing is active;
            // otherwise eases at rate 10 until within 50, then clears both flags.
            if (Mathf.Abs(calcRpm - mRpmForInternalUsage) < 1000 && !mClutchRpmSmooth && !mClutchEffect)
            {
                mRpmForInternalUsage = calcRpm;
            }
            else
            {
                mRpmForInternalUsage = Mathf.Lerp(mRpmForInternalUsage, calcRpm, Time.deltaTime * 10f /*Shifting speed dependent*/);
                mClutchRpmSmooth = true;

                if (Mathf.Abs(calcRpm - mRpmForInternalUsage) < 50)
                {
                    mClutchRpmSmooth = false;

                    if (mClutchEffect)
                    {
                        mClutchEffect = false;
                    }
                }
            }
        }

		return mRpmForInternalUsage;
	}

	public float GearRpmRatio = 0.5f;

	/// <summary>
	/// e.g. 100 km/h gives 600.
	/// </summary>
	public float GetWheelRPM()
	{
        return speedKmh * 6;
	}

    public float GetMaxWheelRPM()
    {
        return maxSpeed * 6 * GlobalConfig.MS_TO_KMH_FACTOR;
    }

    /// <summary>
    /// Shown on the gear display as this index.
    /// </summary>
    private int curGear = 2;

    public float FinalGearRatio = 5.5f;

    public float MinEngineRPM = 1000.0f;
    public float MaxEngineRPM = 12000.0f;
    public float MaxEngineTorque = 300.0f;

    float EngineFriction = 0.2f;
    float EngineInertia = 0.5f;
    
    public float braking = 10;
    public float acceleration = 40;

    float RpmToRds(float rpm)
    {
        return rpm * 0.1047197f; // 2*PI/60
    }

    float RdsToRpm(float rds)
    {
        // Inverse of RpmToRds: 60 / (2π).
        return rds * 9.5493f;
    }

    /// <summary>
    /// Red dot at the pivot, yellow line showing frontLength ahead, blue line showing halfWidth to
    /// the left.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.position, 0.05f);

        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(transform.position, transform.position+new Vector3(0,0,frontLength));

        Gizmos.color = Color.blue;
        Gizmos.DrawLine(transform.position, transform.position + new Vector3(-halfWidth, 0, 0));
    }
}
