/*
 * Debug keys: A adds 1000 gold and logs this object's viewport position; D erases every
 * PlayerPrefs key.
 */
using UnityEngine;

public class TestAddMoney : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.A))
        {
			PlayerData.instance.gold += 1000;

			Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(null, transform.position);
			Vector3 viewportPos = Camera.main.ScreenToViewportPoint(screenPoint);
			Debug.Log("worldPos:" + viewportPos);
		}

		if (Input.GetKeyDown(KeyCode.D))
        {
			PlayerPrefs.DeleteAll();
        }
	}
}
