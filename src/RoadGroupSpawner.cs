/*
 * Recycles a fixed set of road segments along z as the bike moves forward. Start lays the segments
 * end to end at multiples of roadLength. Each time the bike gets 20 units past the current target,
 * the rear segment moves to the front, its RandomSpawner is rerolled, and the target moves on by
 * one segment length.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(DestinationSpawner))]
public class RoadGroupSpawner : MonoBehaviour {
    public Transform[] roadGroup;

    public int roadLength = 160;

    private int _targetZ;

    private List<Transform> _nodes = new List<Transform>();

    private BikeControlEx _bike;

    /// <summary>
    /// Active node furthest along local z, counting only nodes beyond roadLength - 1; null when
    /// none is, and maxOffset then reads 0.
    /// </summary>
    Transform maxOffsetTrans{
       get{
            float max = roadLength - 1;
            Transform trans = null;
            for (int i = 0; i < _nodes.Count; i++) {
                Transform child = _nodes[i];
                if (child.gameObject.activeSelf) {
                    if (child.localPosition.z > max) {
                        max = child.localPosition.z;
                        trans = child;
                    }
                }
            }

            return trans;
        }
    }

    float maxOffset{
        get { return (maxOffsetTrans == null) ? 0.0f : maxOffsetTrans.localPosition.z; }
    }
	// Use this for initialization
	void Start () {
        _targetZ = roadLength;

        _bike = BikeControlEx.instance;

        for (int i = 0; i < roadGroup.Length; i++)
        {
            _nodes.Add(roadGroup[i]);
            Vector3 pos = _nodes[i].transform.position;
            pos.x = 0;
            // Segment i starts at i*roadLength: with the default 160 and three segments, at 0, 160
            // and 320.
            pos.z = i * roadLength;

            _nodes[i].transform.position = pos;

            _nodes[i].gameObject.SetActive(true);

        }
	}

    // Update is called once per frame
    void Update()
    {
        float zPos = _bike.posZ;
        if (zPos > _targetZ + 20)
        {
            // The list count stays equal to roadGroup.Length, since each step removes one node and
            // adds one. This index is therefore 0, the rear segment, which is read before it is
            // removed.
            Transform trans = _nodes[_nodes.Count - roadGroup.Length].transform;
            _nodes.RemoveAt(0);
            var groundSpawner = trans.GetComponent<RandomSpawner>();
            if (groundSpawner != null)
            {
                groundSpawner.CheckSpawn();
            }

            // New z = roadLength*(n-1) + _targetZ: with three segments of 160 and a target of 160,
            // the rear segment moves to 480, just past the front one at 320.
            trans.position = new Vector3(0, trans.position.y, (roadLength * (roadGroup.Length - 1) + _targetZ));

            _nodes.Add(trans);

            _targetZ += roadLength;
        }
    }
}
