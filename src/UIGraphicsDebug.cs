using UnityEngine;

public class UIGraphicsDebug : MonoBehaviour {
    public GameObject mapNode;
    bool _disable;
    // Use this for initialization
	void Start () {
	}

    // Update is called once per frame
	void Update () {
	
	}

    public void OnDisableMap() {
        mapNode.SetActive(_disable);

        _disable = !_disable;
    }
}
