using UnityEngine;

/// <summary>
/// Debug helper that polls the P key each frame and does nothing with it.
/// </summary>
public class TestMusic : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.P)) {
		}
	}
}
