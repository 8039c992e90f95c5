/*
 * Runs traffic from a fixed pool of one vehicle per prefab, all created inactive in Start. Start
 * sizes the minimum and maximum counts from the current level and the bike's top speed, and it
 * reads activeTrafficSegment, so SetTrafficSegment must be called first. Each physics step, the
 * target count grows by one every 20 s and wraps back to the minimum after passing the maximum. A
 * spawn check activates at most one vehicle in a free lane 250 units ahead of the player. The
 * check interval starts at 3 s and shrinks by 0.2 s per check until it reaches zero, after which
 * every step checks. The public lane queries scan the same pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrafficManager : MonoBehaviour
{



    static TrafficManager _instance;

    /// <summary>
    /// Only the first instance is stored; later ones are not registered but keep running.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    BikeControlEx motorMover;

    /// <summary>
    /// This default and the minimum below are overwritten in Start from the level data.
    /// </summary>
    private int maxNumberOfTrafficVehicles = 15;

    private int minNumberOfTrafficVehicles = 5;

    private float targetTrafficCountChangeTime = 20f;

    private float trafficRespawnDistance = 250f;

    /// <summary>
    /// Shrinks by 0.2 after every timed spawn check.
    /// </summary>
    private float trafficRespawnTime = 3f;

    [HideInInspector]
    public int activeTrafficVehicleCount = 0;

    private int targetTrafficVehicleCount = 0;

    private float elapsedTargetTrafficCountChangeTime = 0f;

    private float elapsedRespawnTime = 0f;

    /// <summary>
    /// Becomes true once the interval has shrunk to zero and is never reset here.
    /// </summary>
    bool forceRespawn = false;

    private List<TrafficVehicle> trafficVehicles = new List<TrafficVehicle>();

    TrafficSegment activeTrafficSegment;

    public List<GameObject> trafficPrefabs = new List<GameObject>();

    public static TrafficManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public void SetTrafficSegment(TrafficSegment segment)
    {
        activeTrafficSegment = segment;
    }

	public TrafficSegment GetTrafficSegment()
    {
		return activeTrafficSegment;
    }


    /// <summary>
    /// Counts same-direction spawns. Every randChangeLaneCount-th spawn (8 to 14, since the integer
    /// maximum is exclusive) is flagged to change lanes.
    /// </summary>
    int curChangeLaneNo = 0;
    int randChangeLaneCount = 10;

    bool _warmUpPos = false;

    // Use this for initialization
    void Start()
    {
        motorMover = BikeControlEx.instance;
        randChangeLaneCount = Random.Range(8, 15);

        int laneCount = activeTrafficSegment.lanes.Count;
        if (activeTrafficSegment.hasOppositeLanes)
        {
            laneCount += activeTrafficSegment.oppositeLanes.Count;
        }

        maxNumberOfTrafficVehicles = LevelManager.instance.curLevel.maxVehicles;
        // A segment with oncoming lanes lowers the minimum by 3.
        minNumberOfTrafficVehicles = activeTrafficSegment.hasOppositeLanes ? LevelManager.instance.curLevel.minVehicles - 3 : LevelManager.instance.curLevel.minVehicles;

        // Example: maxSpeed 70 scales to 175, which falls in the under-200 band and adds 2. A
        // level minimum of 6 and maximum of 12 with no oncoming lanes then becomes 8 and 14.
        // Scaled speeds from 250 to 299 leave both counts unchanged.
        float curMaxSpeed = motorMover.maxSpeed * GlobalConfig.MS_TO_KMH_FACTOR;
        if (curMaxSpeed < 150)
        {
            minNumberOfTrafficVehicles = minNumberOfTrafficVehicles + 3;
            maxNumberOfTrafficVehicles = maxNumberOfTrafficVehicles + 3;
        }
        else if (curMaxSpeed < 200)
        {
            minNumberOfTrafficVehicles = minNumberOfTrafficVehicles + 2;
            maxNumberOfTrafficVehicles = maxNumberOfTrafficVehicles + 2;
        }
        else if (curMaxSpeed < 250)
        {
            minNumberOfTrafficVehicles = minNumberOfTrafficVehicles + 1;
            maxNumberOfTrafficVehicles = maxNumberOfTrafficVehicles + 1;
        }
        else if (curMaxSpeed > 299)
        {
            minNumberOfTrafficVehicles = minNumberOfTrafficVehicles - 1;
            maxNumberOfTrafficVehicles = maxNumberOfTrafficVehicles - 1;
        }

        targetTrafficVehicleCount = minNumberOfTrafficVehicles;

        int tIndex = 0;
        // Pool size equals trafficPrefabs.Count, which caps active traffic whatever the maximum
        // says.
        foreach (GameObject trafficPrefab in trafficPrefabs)
        {
            GameObject go = Instantiate(trafficPrefab);
            TrafficVehicle vehicle = new TrafficVehicle
            {
                obj = go,
                trans = go.transform,
                trafficMover = go.GetComponent<VehicleObject>()
            };


            vehicle.trafficMover.isOnOppositeLane = false;
            vehicle.trafficMover.laneId = 0;
            vehicle.trafficMover.occupyingLaneId = -1;
            vehicle.trafficMover.trafficIndex = tIndex;
            tIndex++;
            vehicle.trafficMover.Deactivate(false);
            trafficVehicles.Add(vehicle);
        }

        // Presetting the timer to the interval makes the first FixedUpdate run a spawn check at
        // once.
        elapsedRespawnTime = trafficRespawnTime;
    }

    void FixedUpdate()
    {

        // New players get no traffic at all.
        if (PlayerData.instance.newBie) { return; }

        if (GameStateManager.state == GameState.Finished) { return; }

        CalculateTargetTrafficVehicleCount();

        if (forceRespawn == true)
        {
            CheckForRespawn();
        }
        else
        {

            // The check intervals run 3, 2.8, 2.6 and so on. After about fifteen checks, roughly
            // 24 s, the interval reaches zero and forced checking begins.
            elapsedRespawnTime += Time.fixedDeltaTime;
            if (elapsedRespawnTime > trafficRespawnTime)
            {
                CheckForRespawn();
                elapsedRespawnTime = 0f;

                trafficRespawnTime = trafficRespawnTime - 0.2f;
            }

            if (trafficRespawnTime <= 0f)
            {
                forceRespawn = true;
            }
        }
    }

    void CheckForRespawn()
    {
        // At most one vehicle is activated per call.
        if (activeTrafficVehicleCount < targetTrafficVehicleCount)
        {
            // Null when no inactive vehicle is found, in which case nothing spawns.
            TrafficVehicle vehicle = GetRandomInactiveCar();
            if (vehicle != null)
            {
                bool isVehicleOnOppositeLanes = false;

                if (activeTrafficSegment.hasOppositeLanes)
                {
                    //So first we find out whether current traffic on the opposite lane is necessary or not (if it's above certain number we don't need more of them).
                    int activeOppositeLaneTrafficCount = 0;
                    int activeSameDirectionTrafficCount = 0;
                    foreach (var trafficVehicle in trafficVehicles)
                    {
                        if (trafficVehicle.trafficMover.isActive)
                        {
                            if (trafficVehicle.trafficMover.isOnOppositeLane)
                            {
                                activeOppositeLaneTrafficCount += 1;
                            }
                            else
                            {
                                activeSameDirectionTrafficCount += 1;
                            }
                        }
                    }
                    //Then, if the amount of active traffic is not enough, we may think about spawning a traffic on the opposite lanes.
                    if (activeOppositeLaneTrafficCount * 3 < activeSameDirectionTrafficCount)
                    {
                        isVehicleOnOppositeLanes = true;
                    }
                    else
                    {
                        if (Random.Range(0, 2) == 0)
                        {
                            isVehicleOnOppositeLanes = true;
                        }
                    }
                }

                if (!isVehicleOnOppositeLanes)
                {
                    //Respawn at random lane index.
                    int laneCount = activeTrafficSegment.lanes.Count;
                    // The search starts at a random lane and wraps, so each lane is tried once.
                    // With 3 lanes and a start of 2, the order is 2, 0, 1.
                    int randomLaneIndex = Random.Range(0, laneCount);
                    _laneCount[randomLaneIndex] += 1;
                    for (int i = 0; i < laneCount; i++)
                    {
                        int laneIndex = (i + randomLaneIndex) % laneCount;
                        float respawnPointZ = motorMover.posZ + trafficRespawnDistance;
                        // If every lane is blocked near the spawn point, the vehicle stays
                        // inactive until a later check.
                        if (IsLaneAvailableOnPoint(laneIndex, false, respawnPointZ))
                        {
                            bool isLaneChange = false;
                            curChangeLaneNo++;
                            if (curChangeLaneNo >= randChangeLaneCount)
                            {
                                isLaneChange = true;
                                randChangeLaneCount = Random.Range(8, 15);
                                curChangeLaneNo = 0;
                            }

                            // x comes from the lane's entry in lanes, y is 0, and z is the spawn
                            // point.
                            vehicle.trafficMover.Activate(laneIndex, false, new Vector3(activeTrafficSegment.lanes[laneIndex], 0, respawnPointZ), isLaneChange);
                            return;
                        }
                    }
                }
                else
                {
                    //Respawn at random lane index.
                    int laneCount = activeTrafficSegment.oppositeLanes.Count;
                    int randomLaneIndex = Random.Range(0, laneCount);
                    for (int i = 0; i < laneCount; i++)
                    {
                        int laneIndex = (i + randomLaneIndex) % laneCount;
                        _laneCount[laneIndex] += 1;
                        float respawnPointZ = motorMover.posZ + trafficRespawnDistance;
                        if (IsLaneAvailableOnPoint(laneIndex, true, respawnPointZ))
                        {
                            // Oncoming spawns are never flagged to change lanes and do not advance
                            // the lane-change counter.
                            vehicle.trafficMover.Activate(laneIndex, true, new Vector3(activeTrafficSegment.oppositeLanes[laneIndex], 0, respawnPointZ), false);
                            return;
                        }
                    }
                }
            }
        }
    }

    public int[] _laneCount = new int[4];

    /// <summary>
    /// A lane counts as blocked if an active vehicle in the same direction group holds it as its
    /// lane or as the lane it is occupying, and sits within frontLength + 30 of pointZ. Example: a
    /// vehicle at local z 500 with frontLength 3 blocks 467 &lt; z &lt; 533.
    /// </summary>
    public bool IsLaneAvailableOnPoint(int laneId, bool isOppositeLane, float pointZ)
    {
        foreach (var trafficVehicle in trafficVehicles)
        {
            if (trafficVehicle.trafficMover.isActive && trafficVehicle.trafficMover.isOnOppositeLane == isOppositeLane)
            {
                if (trafficVehicle.trafficMover.laneId == laneId || trafficVehicle.trafficMover.occupyingLaneId == laneId)
                {
                    float moverPointZ = trafficVehicle.trans.localPosition.z;

                    if (pointZ < moverPointZ + trafficVehicle.trafficMover.frontLength + 30f && pointZ > moverPointZ - trafficVehicle.trafficMover.frontLength - 30f)
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }


    /// <summary>
    /// For vehicle tIndex, scans other active same-direction vehicles that share its lane or the
    /// lane it is moving into. Each vehicle spans from z − frontLength to z + frontLength. If
    /// frontZ falls inside a span, the result is inside, distance 0 and that vehicle's speed.
    /// Otherwise the nearest span reaching ahead of frontZ wins. Example: frontZ 100 and a vehicle
    /// at 110 with length 3 give a span of 107 to 113, so the distance is 7. If nothing matches,
    /// 999999 is returned for both distance and speed.
    /// </summary>
    public void GetFrontVehicleDistanceAndSpeed(int tIndex, int laneId, int occupyingLaneId, float frontZ, out float dist, out float spd, out bool isInside)
    {
        float minDist = 999999f;
        float relevantSpeed = 999999f;
        bool isPointInside = false;
        foreach (var trafficVehicle in trafficVehicles)
        {
            if (trafficVehicle.trafficMover.trafficIndex != tIndex && trafficVehicle.trafficMover.isActive && !trafficVehicle.trafficMover.isOnOppositeLane)
            {
                if ((trafficVehicle.trafficMover.laneId == laneId || trafficVehicle.trafficMover.occupyingLaneId == laneId) ||
                  (occupyingLaneId >= 0 && (trafficVehicle.trafficMover.laneId == occupyingLaneId || trafficVehicle.trafficMover.occupyingLaneId == occupyingLaneId)))
                {
                    float moverFrontZ = trafficVehicle.trans.position.z - trafficVehicle.trafficMover.frontLength;
                    float moverBackZ = moverFrontZ + 2f * trafficVehicle.trafficMover.frontLength;
                    if (frontZ < moverBackZ && frontZ > moverFrontZ)
                    {
                        isPointInside = true;
                        relevantSpeed = trafficVehicle.trafficMover.curSpeed;
                        minDist = 0;
                        break;
                    }
                    if (moverFrontZ >= frontZ || moverBackZ >= frontZ)
                    {
                        float newDist = moverFrontZ - frontZ;
                        if (newDist < minDist)
                        {
                            minDist = newDist;
                            relevantSpeed = trafficVehicle.trafficMover.curSpeed;
                        }
                    }
                }
            }
        }
        dist = minDist;
        spd = relevantSpeed;
        isInside = isPointInside;
    }

    TrafficVehicle GetRandomInactiveCar()
    {
        // The scan starts at a random index and wraps around the pool.
        int randomIndex = Random.Range(0, trafficVehicles.Count);
        for (int i = 0; i < trafficVehicles.Count; i++)
        {
            int index = (i + randomIndex) % trafficVehicles.Count;
            if (!trafficVehicles[index].trafficMover.isActive)
            {
                return trafficVehicles[index];
            }
        }
        return null;
    }

    void CalculateTargetTrafficVehicleCount()
    {
        // Inside FixedUpdate, Unity's Time.deltaTime returns the fixed step.
        elapsedTargetTrafficCountChangeTime += Time.deltaTime;

        if (elapsedTargetTrafficCountChangeTime > targetTrafficCountChangeTime)
        {
            // Example with min 8 and max 14: the target climbs one step every 20 s from 8 to 14,
            // then the next step wraps it back to 8.
            targetTrafficVehicleCount += 1;
            if (targetTrafficVehicleCount > maxNumberOfTrafficVehicles)
            {
                targetTrafficVehicleCount = minNumberOfTrafficVehicles;
            }
            elapsedTargetTrafficCountChangeTime = 0f;
        }
    }
}

/// <summary>
/// Holds references to one pooled vehicle; Start fills obj, trans and trafficMover, but not
/// collider.
/// </summary>
public class TrafficVehicle
{
    public GameObject obj;
    public Transform trans;
    public VehicleObject trafficMover;
    public Collider collider;
}

/// <summary>
/// lanes and oppositeLanes hold the local x of each lane, indexed by lane id.
/// </summary>
public class TrafficSegment
{
    public string segmentName;
    public List<float> lanes = new List<float>();
    public float laneWidth = 1;
    public bool hasOppositeLanes;
    public List<float> oppositeLanes = new List<float>();
}
