/*
 * Returns this coin to its SpawnPool once the player is more than 20 units past it along z.
 * Nothing happens while _spawner is null.
 */
using PathologicalGames;
using UnityEngine;

public class CoinObject : MonoBehaviour
{
	private void Start()
	{
		this._trans = base.transform;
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
