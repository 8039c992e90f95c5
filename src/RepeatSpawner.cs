/*
 * Spawns the named pooled prefab at growing z positions so that one always lies within viewRange
 * ahead of the bike. Each spawn moves the next spawn point forward by a random step between
 * minDistance and maxDistance.
 */
using UnityEngine;
using PathologicalGames;

public class RepeatSpawner : MonoBehaviour {

    public SpawnPool spawnPool;

    public int minDistance = 500;

    public int maxDistance = 500;

    public int initDistance = 100;

    public int viewRange = 250;

    public string prefabName = string.Empty;

    private int _repeatDistance;

    private bool _created;

    private float _lastSpawnPosZ;


	// Use this for initialization
	void Start () {
        _repeatDistance = initDistance;
	}
	
	// Update is called once per frame
	void Update () {
        float zPos = BikeControlEx.instance.posZ;
        // At most one spawn per frame, so a large jump in position is caught up over several
        // frames.
        if (zPos + viewRange > _repeatDistance)
        {
           Transform trans = spawnPool.Spawn(prefabName);

           trans.localPosition = new Vector3(0, 0, _repeatDistance);

           // When both bounds are equal, Range returns that value, so with the defaults the step
           // is exactly 500.
           _repeatDistance += Random.Range(minDistance, maxDistance);
        }
	}
}
