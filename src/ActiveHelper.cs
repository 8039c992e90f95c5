/*
 * Empty component whose Start and Update methods do nothing.
 */
using UnityEngine;

public class ActiveHelper : MonoBehaviour
{

	void Start()
	{

	}

	void Update()
	{

	}

}
