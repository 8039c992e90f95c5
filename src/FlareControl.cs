/*
 * Keeps its starting x and y while its z follows the bike's posZ plus its starting z. For example,
 * starting at z 50 keeps it 50 units ahead.
 */
using UnityEngine;

public class FlareControl : MonoBehaviour
{
	private void Start()
	{
		this._trans = base.transform;
		this._offset = this._trans.position;
	}

	private void Update()
	{
		this._trans.position = new Vector3(this._trans.position.x, this._trans.position.y, BikeControlEx.instance.posZ + this._offset.z);
	}

	private Transform _trans;

	private Vector3 _offset;
}
