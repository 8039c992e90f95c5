/*
 * A pooled traffic car on the road, driven by its own FixedUpdate and Update. Activate resets it
 * for a lane and direction and raises TrafficManager's active count; Deactivate parks it far away
 * and lowers that count, so the two calls stay paired. FixedUpdate sets speed from the gap to the
 * vehicle ahead that TrafficManager reports, drives the brake and turn lights and may begin one
 * lane change. Update moves the car along z, slides it sideways during a lane change and counts an
 * overtake when the player passes close by at speed. Cars on the opposite lane skip all control
 * and keep their set speed.
 */
using UnityEngine;
using PathologicalGames;

public class VehicleObject : MonoBehaviour {
	
	public int id;
	
	public float debugSpeed = 10;
	/// <summary>
	/// Internal speed in world units per second; while GlobalConfig.DEBUG is on, curSpeed reads
	/// debugSpeed instead.
	/// </summary>
	private float _speed = 20f;
	public bool isActive {get; set; }
	
	public float frontLength = 2;
	public float backLength = 3;
	public float halfWidth = 1.5f;
	public float minSwitchLineWait = 5f;
	public float maxSwitchLineWait = 10f;
	
	public float _targetSpeed = 16;
	
	public int laneId = -1;
	/// <summary>
	/// The lane being entered during a lane change, or -1 when no change is under way.
	/// </summary>
	public int occupyingLaneId = -1;
	
	public bool isOnOppositeLane;
	
	private float _initSpeed;
	
	public int trafficIndex;
	
	private float deactivationBackDistance = 50;
	private float deactivationForwardDistance = 450;
	
	private int slowDownDistance = 40;
	
	private SpawnPool _spawnPool;
	
	private Transform _playerTrans;
	
	private bool _switchLine = true;
	
	public bool hasBeenHit = false;
	
	private float laneChangeSpeed = 0.8f;
	private float laneChangeMaxDistance = 120f;
	private float laneChangeMinDistance = 20f;
	private float _prevSpeed;
	private Transform _trans;

	/// <summary>
	/// Children with a VehicleLight, in hierarchy order: 0 and 1 are brake lights, 2 and 3 are left
	/// and right signals, 4 and 5 are night lights for same-direction cars and 6 is for oncoming
	/// cars, so at least seven are needed.
	/// </summary>
	private GameObject[] _lightObjs;
	
	private BikeControlEx _bike;

	public bool canChangeLane {get; set; }

	private bool signalBlink;
	private bool isSignalingLeft;
	private bool isSignalingRight;
	private float signalBlinkTime = 0.3f;
	private float signalBlinkTimer;
	
	private float occupyingLaneX;
	
	private TrafficState trafficState;
	
	private float throttleVal;
	private float brakeVal;
	
	private float throttleDamping = 10f;
	private float throttlePower = 16f;
	private float brakePower = 50f;

	public float curSpeed
	{
		get
		{
			return GlobalConfig.DEBUG ? debugSpeed : _speed;
		}

		// In debug mode the getter ignores this value.
		set { _speed = value; }
	}

	public float initSpeed
	{
		get { return _initSpeed; }

		set
		{
			_initSpeed = value;
			_speed = _initSpeed;
			// Reusing a pooled car must allow a new overtake to be counted.
			_overTake = false;
		}
	}

	public Transform trans
	{
		get { return _trans; }

		set { _trans = value; }
	}

	void Awake()
	{
		_trans = transform;

		VehicleLight[] lights = transform.GetComponentsInChildren<VehicleLight>();

		_lightObjs = new GameObject[lights.Length];

		for (int i = 0; i < lights.Length; ++i)
		{
			_lightObjs[i] = lights[i].gameObject;
			
			_lightObjs[i].SetActive(false);

		}

	}
	
	/// <summary>
	/// Takes BikeControlEx.instance once, so the player bike must exist before traffic starts.
	/// </summary>
	void Start () {

		_bike = BikeControlEx.instance;
		_playerTrans = _bike.transform;
		
		if (GlobalConfig.DEBUG)
		{

			initSpeed = debugSpeed;
		}

	}

	public int direction
	{
		get
		{
			if (GlobalConfig.DEBUG)
			{
				// On a single track every car runs in direction 1; otherwise the side of the road
				// (sign of local x) decides.
				return posX > 0 ? 1 : -1;
            }

			if (LevelManager.instance.curLevel.trackType == TrackType.Single)
			{
				return 1;
			}

			return posX > 0 ? 1 : -1;
		}
	}

	public float posX
	{
		get { return _trans.localPosition.x; }
	}

	public float posY
	{
		get { return _trans.localPosition.y; }
	}

	public float posZ
	{
		get { return _trans.localPosition.z; }
	}


	public void SetPosition(Vector3 pos)
	{
		// Height is always pinned to 0.01 whatever y is passed.
		pos.y = 0.01f;
		_trans.localPosition = pos;

	}

	private BikeControlEx motor
	{
		get { return BikeControlEx.instance; }
	}

	public void Activate(int laneId, bool isOppositeLane, Vector3 pos, bool canChangeLane)
	{
		hasBeenHit = false;
		_overTake = false;

		this.laneId = laneId;

		this.canChangeLane = canChangeLane;

		trafficState = TrafficState.GoingForward;

		throttleVal = 0;
		brakeVal = 0;

		isSignalingLeft = false;
		isSignalingRight = false;

		occupyingLaneId = -1;
		occupyingLaneX = 0f;

		isOnOppositeLane = isOppositeLane;


		signalBlink = false;

		// Each car blinks at its own random rate, between 0.25 and 0.45 seconds per phase.
		signalBlinkTime = Random.Range(0.25f, 0.45f);

		if (this.canChangeLane)
		{
			laneChangeMinDistance = 20;
			// When lane changes are off, the previous activation's range stays in place.
			laneChangeMaxDistance = Random.Range(60f, 150f);
		}
	


		for (int i = 0; i < _lightObjs.Length; ++i)
		{
			_lightObjs[i].SetActive(false);
		}

		if (!isOppositeLane)
		{
			_trans.rotation = Quaternion.Euler(0, 0, 0);
			// Random.Range with ints leaves out the upper bound: a maxSpeed of 60 gives a
			// whole-number target from 12 to 29.
			_targetSpeed = Random.Range((int)(motor.maxSpeed * 0.2f), (int)(motor.maxSpeed * 0.5f));
			_speed = _targetSpeed;
		}
		else
		{
			// Oncoming cars are turned around and run at a fixed 50 scaled by
			// oneOverMsToKmhFactor.
			_trans.rotation = Quaternion.Euler(0, 180, 0);
			_targetSpeed = 50 * GlobalConfig.oneOverMsToKmhFactor;
			_speed = _targetSpeed;
		}

		gameObject.SetActive(true);

		SetPosition(pos);
		
		if (LevelManager.instance.curLevel.sceneTime == SceneTime.Night)
		{
			_lightObjs[4].SetActive (!isOppositeLane);
			_lightObjs[5].SetActive (!isOppositeLane);
			_lightObjs[6].SetActive (isOppositeLane);
			
		}
		
		isActive = true;

		TrafficManager.Instance.activeTrafficVehicleCount++;

	}
	public void Deactivate(bool decreaseVehicleCount = true)
	{
		hasBeenHit = false;

		_overTake = false;
		
		// Parked far behind the track so that a disabled car never falls inside any distance
		// check.
		trans.localPosition = new Vector3(0, 0.01f, -5000);

		gameObject.SetActive(false);

		isActive = false;

		if (decreaseVehicleCount)
		{
			TrafficManager.Instance.activeTrafficVehicleCount--;
		}
	}

	void ProcessSignalLight()
	{
		// Each time the timer passes signalBlinkTime the phase flips and only the signalling side
		// lights in the on-phase; resetting the timer keeps the period steady.
		if (signalBlinkTimer > signalBlinkTime)
		{
			signalBlink = !signalBlink;

			if (isSignalingLeft && signalBlink && !_lightObjs[2].activeSelf)
			{
				_lightObjs[2].SetActive(true);
			}
			else if (!isSignalingLeft || !signalBlink)
			{
				if (_lightObjs[2].activeSelf)
					_lightObjs[2].SetActive(false);
			}

			if (isSignalingRight && signalBlink && !_lightObjs[3].activeSelf)
			{
				_lightObjs[3].SetActive(true);
			}
			else if (!isSignalingRight || !signalBlink)
			{
				if (_lightObjs[3].activeSelf)
					_lightObjs[3].SetActive(false);
			}

			signalBlinkTimer = 0;
		}
	}

	void FixedUpdate()
	{
		signalBlinkTimer += Time.deltaTime;

		// Cars more than 50 behind or 450 ahead of the player return to the pool.
		if (posZ < _bike.posZ - deactivationBackDistance ||
		    posZ > _bike.posZ + deactivationForwardDistance)
		{
			Deactivate();

		}
		else if (!isOnOppositeLane)
		{
			ProcessSignalLight();

			brakeVal = 0;
			// Both values reset every tick, so throttle never builds across ticks: with a 0.02 s
			// step throttleVal is 0.2 and speed rises by 0.2 * 16 * 0.02 per tick, about 3.2 per
			// second.
			throttleVal = 0;

			if (hasBeenHit)
			{
				// A car that was hit shows both signals and loses 30 scaled by
				// oneOverMsToKmhFactor of speed each second.
				isSignalingLeft = true;
				isSignalingRight = true;

				brakeVal = 1;
				curSpeed = Mathf.Max(0, curSpeed - 30 * GlobalConfig.oneOverMsToKmhFactor * Time.deltaTime);
			}

			float distance;
			float speed;

			bool hasHitFront;

			// The query starts at the front bumper and also checks the lane being entered.
			TrafficManager.Instance.GetFrontVehicleDistanceAndSpeed(
				trafficIndex,
				laneId,
				occupyingLaneId,
				posZ + frontLength,
				out distance,
				out speed,
				out hasHitFront);

			if (hasHitFront)
			{
				// On contact the car drops just below the speed of the vehicle ahead.
				curSpeed = Mathf.Max(0, speed - 1.2f);
			}
			else if (distance < slowDownDistance)
			{
				// Braking rises as the gap shrinks: 40 gives 0, 20 gives 0.65 and any gap under
				// about 9.2 gives full brake (a hit car keeps its full brake); speed never falls
				// below the speed ahead minus 1.2.
				brakeVal = Mathf.Max(brakeVal, Mathf.Clamp(1.3f - 0.0325f * distance, 0, 1));

				curSpeed = Mathf.Max(0,
					Mathf.Max(Mathf.Abs(speed) - 1.2f,
						Mathf.Abs(curSpeed) - brakeVal * brakePower * Time.deltaTime));
			}
			else if (!hasBeenHit)
			{
				throttleVal = Mathf.Min(1, throttleVal + throttleDamping * Time.deltaTime);

				curSpeed = Mathf.Min(Mathf.Abs(_targetSpeed), Mathf.Abs(curSpeed) + throttleVal * throttlePower * Time.deltaTime);
			}

			// Brake lights follow brakeVal, so a hit car also lights them.
			if (brakeVal < 0.01f)
			{
				_lightObjs[0].SetActive(false);
				_lightObjs[1].SetActive(false);
			}
			else
			{
				_lightObjs[0].SetActive(true);
				_lightObjs[1].SetActive(true);
			}

			if (canChangeLane)
			{
				float mainMotorPosZ = _bike.posZ;
				float posZ = this.posZ;
			 
				// Lane changes happen only between 20 and laneChangeMaxDistance ahead of the
				// player; edge lanes always move inward, while middle lanes pick a side at random
				// when there are more than two lanes.
				if (posZ > mainMotorPosZ + laneChangeMinDistance && posZ < mainMotorPosZ + laneChangeMaxDistance)
				{
					TrafficSegment seg = TrafficManager.Instance.GetTrafficSegment();
					if (laneId == seg.lanes.Count - 1)
					{
						// if there's an opening at lane
						if (TrafficManager.Instance.IsLaneAvailableOnPoint(laneId - 1, false, posZ))
						{
							StartChangingLane(laneId - 1, seg.lanes[laneId - 1]);
							isSignalingLeft = true;
						}
					}
					else if (laneId == 0)
					{
						if (TrafficManager.Instance.IsLaneAvailableOnPoint(1, false, posZ))
						{
							StartChangingLane(1, seg.lanes[1]);
							isSignalingRight = true;
						}
					}
					else if (seg.lanes.Count > 2)
					{
						if (Random.Range(0, 2) == 0)
						{
							//向左边
							if (TrafficManager.Instance.IsLaneAvailableOnPoint(laneId - 1, false, posZ))
							{
								Debug.Log("change laneid:" + laneId);
								StartChangingLane(laneId - 1, seg.lanes[laneId - 1]);
								isSignalingLeft = true;
							}
						}
						else
						{
							//向右边
							if (TrafficManager.Instance.IsLaneAvailableOnPoint(laneId + 1, false, posZ))
							{
								StartChangingLane(laneId + 1, seg.lanes[laneId + 1]);
								isSignalingRight = true;
							}
						}
					}


				}


			}

		}
	}

	void StartChangingLane(int targetLaneId, float targetX)
	{
		trafficState = TrafficState.ChangingLane;
		occupyingLaneId = targetLaneId;
		occupyingLaneX = targetX;
		// Clearing canChangeLane allows at most one lane change per activation.
		canChangeLane = false;

		// Sideways speed grows with forward speed within 0.5 to 1.2: a speed of 20 gives 0.59, and
		// 223 or more gives 1.2.
		laneChangeSpeed = Mathf.Clamp(0.003f * curSpeed + 0.53f, 0.5f, 1.2f);
	}
	private bool _overTake = false;

	private bool _isMovingLeft;
	private bool _isMovingRight;
	private float _nextPos;

	private bool _playLights;

	void Update () {

		if (GameStateManager.state == GameState.Finished)
		{
			return;
		}

		// The gap is taken before this frame's move; the local direction hides the direction
		// property and depends only on isOnOppositeLane.
		float distance = posZ - _bike.posZ;
		int direction = !isOnOppositeLane ? 1 : -1;

		_trans.position += new Vector3(0, 0, direction * curSpeed * Time.deltaTime);
		float speedKmh = BikeControlEx.instance.speedKmh;
		// An overtake counts once per activation: the player is at 100 km/h or more, the car is
		// over 2 behind, its front is within 3.5 behind and the lateral gap is under both half
		// widths plus 0.7.
		if (distance < -2 && !_overTake && speedKmh >= 100)
		{
			float lateralDistance = posX - _bike.posX;
			if (Mathf.Abs(lateralDistance) < halfWidth + _bike.halfWidth + 0.7f)
			{
				if (distance + frontLength > -3.5f)
				{
					_overTake = true;

					Debug.Log("OVERTACKE");

					PlayerData.instance.totalOvertake++;

					UIManager.instance.hud.PlayOverTakeCar(true);
					// A negative lateral gap means the car sits on the player's negative-x side.
					UIManager.instance.hud.PlayFloatEffect(lateralDistance < 0);

				}
			}

		}

		if (trafficState == TrafficState.ChangingLane)
		{
			// The slide direction comes from lane order, with higher ids at larger x; once the car
			// passes the target x it snaps to it, takes the new lane and stops signalling.
			if (laneId < occupyingLaneId)
			{
				trans.localPosition += new Vector3(laneChangeSpeed * Time.deltaTime, 0, 0);
				if (trans.localPosition.x >= occupyingLaneX)
				{
					SetPosition(new Vector3(occupyingLaneX, 0, trans.localPosition.z));
					trafficState = TrafficState.GoingForward;

					laneId = occupyingLaneId;
					occupyingLaneId = -1;

					isSignalingLeft = false;
					isSignalingRight = false;


				}

			}
			else if (laneId > occupyingLaneId)
			{
				trans.localPosition -= new Vector3(laneChangeSpeed * Time.deltaTime, 0, 0);
				if (trans.localPosition.x <= occupyingLaneX)
				{
					SetPosition(new Vector3(occupyingLaneX, 0, trans.localPosition.z));
					trafficState = TrafficState.GoingForward;

					laneId = occupyingLaneId;
					occupyingLaneId = -1;

					isSignalingLeft = false;
					isSignalingRight = false;
				}
			}
			else
			{
				// A target equal to the current lane cancels the change.
				trafficState = TrafficState.GoingForward;

				occupyingLaneId = -1;

				isSignalingLeft = false;
				isSignalingRight = false;
			}
		}

	}

	public void PlayLeftLight()
	{
		// Both methods flip one shared flag, so calls that alternate between them switch each
		// light on in turn; FixedUpdate also sets lights 0 and 1 every tick for same-direction
		// cars.
		_playLights = !_playLights;

		_lightObjs[0].SetActive(_playLights);
	}

	public void PlayRightLight()
	{
		_playLights = !_playLights;

		_lightObjs[1].SetActive(_playLights);
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, 0.05f);

		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(transform.position, transform.position + new Vector3(0, 0, frontLength));

		Gizmos.color = Color.black;
		Gizmos.DrawLine(transform.position, transform.position - new Vector3(0, 0, backLength));

		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position, transform.position + new Vector3(-halfWidth, 0, 0));

	}
}
