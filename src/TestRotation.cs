using UnityEngine;

/// <summary>
/// Writes the inspector-set Euler angles to the local rotation every frame, overwriting any other
/// rotation.
/// </summary>
public class TestRotation : MonoBehaviour {

	public Vector3 degrees;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.localRotation = Quaternion.Euler(degrees);
	}
}
