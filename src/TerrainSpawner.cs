/*
 * Keeps terrainNodeCount pooled terrain tiles laid end to end along local Z and recycles them as
 * the player advances. The list is a queue: the first node is the rearmost tile and the last node
 * is the frontmost. When the player has moved far enough past the rearmost tile, FixedUpdate
 * despawns it and spawns a new tile one offsetPos.z beyond the frontmost.
 */
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class TerrainSpawner : MonoBehaviour {

	public string terrainPrefab;

	public int terrainNodeCount = 2;

	public Vector3 offsetPos = new Vector3(-250f, 0.42f, 486f);

	SpawnPool _spawnPool;

	LinkedList<Transform> _nodes = new LinkedList<Transform>();

	// Use this for initialization
	void Start () {
		_spawnPool = GetComponent<SpawnPool>();
		for (int i = 0; i < terrainNodeCount; i++) {
			Transform trans = _spawnPool.Spawn(terrainPrefab);
			trans.parent = transform;
			// Tile i sits at z = offsetPos.z * i. With the defaults, the two tiles are at 0 and
			// 486.
			trans.localPosition = new Vector3(offsetPos.x, offsetPos.y, offsetPos.z * i);
			_nodes.AddLast(trans);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(GameStateManager.state == GameState.Finished) {
			return;
		}
	}

	void FixedUpdate() {
		Transform node = _nodes.First.Value;
		float zPos = node.localPosition.z;
		// Example with the defaults: tiles at 0 and 486. Once playerPosZ exceeds 0 + 5 + 486 =
		// 491, the tile at 0 is recycled to 972. At most one tile moves per physics step.
		if (playerPosZ - zPos - 5f > offsetPos.z) {
			_spawnPool.Despawn(node);
			Transform respawn = _spawnPool.Spawn(terrainPrefab);
			respawn.parent = transform;
			float prevZ = _nodes.Last.Value.localPosition.z;
			// Placed relative to the current last tile, which keeps tiles contiguous even if the
			// player has jumped ahead.
			respawn.localPosition = new Vector3(offsetPos.x, offsetPos.y, offsetPos.z + prevZ);
			_nodes.RemoveFirst();
			_nodes.AddLast(respawn);
		}
	}

	float playerPosZ {
		get {
			return BikeControlEx.instance.posZ;
		}
	}
}
