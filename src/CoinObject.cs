/*
 * Returns this coin to its SpawnPool (its parent's, as with AutoDespawn) once the player is more
 * than 20 units past it along z.
 */
using PathologicalGames;
using UnityEngine;

public class CoinObject : MonoBehaviour
{
	private void Start()
	{
		this._trans = base.transform;
		this._spawner = base.transform.parent.GetComponent<SpawnPool>();
		this._playerTrans = BikeControlEx.instance.transform;
	}

	private void Update()
	{
		if (this._playerTrans.position.z - this._trans.position.z > 20f && this._spawner != null)
		{
			this._spawner.Despawn(this._trans);
		}
	}

	private Transform _trans;

	private SpawnPool _spawner;

	private Transform _playerTrans;
}
