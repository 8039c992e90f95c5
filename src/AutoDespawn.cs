/*
 * Returns a track piece to its parent's spawn pool once it falls more than despawnOffset behind
 * the bike; with posZ 100 and an offset of 30, it goes once z drops below 70.
 */
using UnityEngine;

public class AutoDespawn : MonoBehaviour
{
	private PathologicalGames.SpawnPool _spawnPool ;
	private BikeControlEx _bike;
	private Transform _trans;

	public float despawnOffset = 30f;

	// Use this for initialization
	void Start ()
	{
		this._spawnPool = this.transform.parent.GetComponent< PathologicalGames.SpawnPool >();
		this._bike = BikeControlEx.instance;
		this._trans = this.transform;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( this._trans.position.z < (this._bike.posZ - this.despawnOffset ))
		{
			this._spawnPool.Despawn( this._trans );
		}
	}
}
