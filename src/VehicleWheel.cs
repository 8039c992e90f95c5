/*
 * An empty component; its two Unity callbacks do nothing.
 */
using UnityEngine;

public class VehicleWheel : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
