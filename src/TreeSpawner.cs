/*
 * Decorates one roadside chunk once, at Start. A ROW × COL grid of slots is built on the right
 * (positive z) and mirrored on the left. Random numbers of trees, stones and rare houses are then
 * placed. Each placement takes a random slot from its side's table and removes it, so no two
 * objects share a slot.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreeSpawner : MonoBehaviour {


    public int ROW = 4;
    public int COL = 4;

	public int minXSpan = 5;
	public int minYSpan = 5;

    public int minTreeCount = 8;
    public int maxTreeCount = 25;

    public int minStoneCount = 1;
    public int maxStoneCount = 1;
	public Transform treePrefab;
	public Transform stonePrefab;
	public Transform housePrefab;
	public int houseProb = 100;
	int _count;
	Transform _trans;

	Vector2 _xOffset = new Vector2(-7, 7);
	Vector2 _yOffset = new Vector2(13, 80);

	List<Vector3> _rightPositionTable = new List<Vector3>();
	List<Vector3> _leftPositionTable = new List<Vector3>();

	// Use this for initialization
	void Start () {

		for (int i = 0; i < ROW * COL; i ++)
        {
			
			// With ROW = COL = 4, x is −7 + 3.5 * (i / 4), giving −7, −3.5, 0 and 3.5. z is 13 +
			// 12.5 * (i % 4), giving 13, 25.5, 38 and 50.5.
			float x = _xOffset.x + 14f / ROW * (i / COL);
			float z = _yOffset.x + 50f / COL * (i % COL);
			_rightPositionTable.Add(new Vector3(x, 0.65f, z));
			_leftPositionTable.Add(new Vector3(x, 0.65f, -z));
        }

        // The integer maximum is exclusive, so 8 to 24 attempts are made. Each attempt places a
        // mirrored pair with 50% chance, and skipped attempts leave their objs entries null.
        int treeCount = Random.Range(minTreeCount, maxTreeCount);
        GameObject[] objs = new GameObject[treeCount * 2];
		for (int i = 0; i < treeCount; i ++)
        {
			if (Random.Range(0, 2) == 1)
            {
				objs[i * 2] = Spawn(true, treePrefab, 0.65f);
				objs[i * 2 + 1] = Spawn(false, treePrefab, 0.65f);
			}
		}

        // Unity returns min when min equals max, so the defaults give exactly one stone attempt.
        int stoneCount = Random.Range(minStoneCount, maxStoneCount);
        for (int i = 0; i < stoneCount; i++)
        {
			if (Random.Range(0, 2) == 1)
            {
				Spawn(true, stonePrefab, 0f);
				Spawn(false, stonePrefab, 0f);
			}
		}

        if (housePrefab != null) {
			// houseProb is out of 10000 and the test is inclusive, so 100 gives a 101 in 10000
			// chance per side.
			if (Random.Range (0, GlobalConfig.MAX_PROB_VALUE) <= houseProb) {
				Spawn(true, housePrefab, 0f);
			}
			if (Random.Range(0, GlobalConfig.MAX_PROB_VALUE) <= houseProb ) {
				Spawn(false, housePrefab, 0f);
			}
		}
    }

	// Update is called once per frame
	void Update () {
	
	}

	GameObject Spawn(bool isRight, Transform prefab, float y)
    {
		Vector3 p = isRight ? RandomRightPosition(y) : RandomLeftPosition(y);
		// A side whose slots are all taken gets nothing more.
		if ((isRight ? _rightPositionTable.Count : _leftPositionTable.Count) == 0)
			return null;
		Transform spawned = Instantiate(prefab);
		spawned.parent = transform;
		// The y from the table is discarded in favour of the y argument.
		int index = Random.Range(0, isRight ? _rightPositionTable.Count : _leftPositionTable.Count);
		Vector3 tablePos = isRight ? _rightPositionTable[index] : _leftPositionTable[index];
		spawned.localPosition = new Vector3(tablePos.x, y, tablePos.z);

		// The slot is removed so later spawns on this side cannot reuse it.
		if (isRight)
			_rightPositionTable.RemoveAt(index);
		else
			_leftPositionTable.RemoveAt(index);
		return spawned.gameObject;
	}


	Vector3 RandomRightPosition(float y){
		
		// Returns x in [−7, 7] and z in [13, 80].
		float x =  Random.Range(_xOffset.x, _xOffset.y);
		float z =  Random.Range(_yOffset.x, _yOffset.y);
		return new Vector3(x, y, z);
    }

    Vector3 RandomLeftPosition(float y)
    {
        float x = Random.Range(_xOffset.x, _xOffset.y);
        // Mirrors the right-side range to z in [−80, −13].
        float z = Random.Range(-_yOffset.y, -_yOffset.x);
        return new Vector3(x, y, z);
    }
}
