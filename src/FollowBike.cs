/*
 * Copies the bike's position to this object every frame.
 */
using UnityEngine;

public class FollowBike : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		base.transform.position = BikeControlEx.instance.position;
	}
}
