/*
 * Keeps a strip of ROAD_NODE_COUNT pooled ground tiles under this transform around the player.
 * Start spawns them surfaceLength apart, beginning one tile behind the origin. LateUpdate moves
 * tiles according to accel. When accel is negative, the furthest tile moves to just behind the
 * nearest. Otherwise, tiles left far behind are despawned and respawned past the furthest one.
 * Reset puts the current tiles back in the start layout.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections.Generic;

[RequireComponent(typeof(DestinationSpawner))]
public class RoadSpawner : MonoBehaviour
{

    public const int ROAD_NODE_COUNT = 15;

    public const float Y_POS = 0f;
    
    private Transform _playerTrans;

    [HideInInspector]
    public BikeControlEx playerControl;

    public string groundTrans;

    private SpawnPool spawnPool;

    private bool _spawnDestination;

    private List<Transform> _nodes = new List<Transform>();

    private List<int> _spawnDestinationFlags = new List<int>();

    public int surfaceLength = 20;

    /// <summary>
    /// Furthest active tile along local z, counting only tiles beyond -surfaceLength - 1, so a tile
    /// at -surfaceLength still counts; null when none does.
    /// </summary>
    Transform maxOffsetTrans{
       get{
            float max = -surfaceLength - 1;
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

    /// <summary>
    /// Nearest active tile's z, or float.MaxValue when no tile is active.
    /// </summary>
    float minOffset
    {
        get
        {
            float min = float.MaxValue;
            for (int i = 0; i < _nodes.Count; i++)
            {
                Transform child = _nodes[i];
                if (child.gameObject.activeSelf) {
                    if (child.localPosition.z < min) {
                        min = child.localPosition.z;
                    }
                }
            }

            return min;
        }
    }

    // Use this for initialization
    void Start()
    {
        playerControl = BikeControlEx.instance;
        _playerTrans = playerControl.transform;
        spawnPool = GetComponent<SpawnPool>();
        for (int i = 0; i < ROAD_NODE_COUNT; i++)
        {
            Transform trans = spawnPool.Spawn(groundTrans, this.transform);
            // (i-1)*surfaceLength puts the first tile at -20, then 0, 20 and so on up to 260 with
            // the defaults of 15 tiles and 20 units.
            trans.localPosition = new Vector3(0, 0, (i - 1) * surfaceLength);
            _nodes.Add(trans);
        }
    }


    void Update()
    {
        if (GlobalConfig.DEBUG)
        {
            return;
        }

        if (GameStateManager.state == GameState.Finished)
        {
            return;
        }
    }

    void LateUpdate()
    {
        if (playerControl.accel < 0)
        {
            // Backward recycling stops once the rear tile has reached -surfaceLength.
            if (minOffset > -surfaceLength)
            {
                float dist = _playerTrans.position.z - minOffset;
                // While the player is within one tile length of the rear tile, the front tile
                // jumps behind it: rear at 40 and player at 50 moves the front tile to 20.
                if (Mathf.Abs(dist) < surfaceLength)
                {
                    maxOffsetTrans.localPosition = new Vector3(0, 0, minOffset - surfaceLength);
                }
            }
        }
        else
        {
            for (int i = 0; i < _nodes.Count; i++)
            {
                Transform child = _nodes[i];
                float nodeDistance = Mathf.Abs(child.localPosition.z);
                // Compares the absolute local z with the player's world z; a tile more than
                // surfaceLength + 10 (30 by default) behind is recycled, e.g. a tile at 60 with
                // the player at 100.
                if (_playerTrans.position.z - nodeDistance > surfaceLength + 10)
                {
                    spawnPool.Despawn(child);
                    Transform trans = spawnPool.Spawn(groundTrans);
                    trans.parent = this.transform;
                    // The new tile goes one length past the furthest active tile, e.g. 260 becomes
                    // 280, so the strip stays continuous.
                    trans.localPosition = new Vector3(0, 0, maxOffset + surfaceLength);

                    _nodes[i] = trans;
                }
            }
        }
    }

    /// <summary>
    /// Restores the start layout by list slot and reactivates each tile, so whatever tile now fills
    /// slot i returns to (i-1)*surfaceLength.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < _nodes.Count; i++)
        {
            Transform child = _nodes[i];
            child.gameObject.SetActive(true);
            child.localPosition = new Vector3(0, 0, (i - 1) * surfaceLength);
        }
    }
}
