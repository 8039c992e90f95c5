using UnityEngine;

public class ObjectSpawner : MonoBehaviour {
	public Transform treeTrans;
	public int prob = 3000;
	// Use this for initialization
	void Start () {
		if (prob > UnityEngine.Random.Range (0, GlobalConfig.MAX_PROB_VALUE)) {
			gameObject.SetActive (true);
		} else {
			gameObject.SetActive (false);
		}
	}
	// Update is called once per frame
	void Update () {

	}
}
