/*
 * In LateUpdate, takes the target's x and z but keeps its own height. Awake shifts it 2 units
 * along x when newBie is set.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
	private void Awake()
	{
		this._trans = base.transform;
		if (PlayerData.instance.newBie)
		{
			this._trans.position += new Vector3(2f, 0f, 0f);
		}
	}

	private void Start()
	{
	}

	private void LateUpdate()
	{
		this._trans.position = new Vector3(this.target.position.x, this._trans.position.y, this.target.position.z);
	}

	public Transform target;

	private Transform _trans;
}
