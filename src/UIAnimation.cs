/*
 * Cycles an Image material's main texture through four vertical offsets, stepping once each time
 * playSpeed seconds build up.
 */
using UnityEngine;

public class UIAnimation : MonoBehaviour {

    public UnityEngine.UI.Image image;

    public float playSpeed = 0.5f;

    float _runTime = 0;

    int _animationIndex = 0;

    public float[] offset = new float[4];

    // Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
        _runTime += Time.deltaTime;

        if (_runTime >= playSpeed)
        {
            // The index is taken mod 4, so index 5 uses offset[1].
            image.material.SetTextureOffset("_MainTex", new Vector2(0f,offset[_animationIndex%4]));
            _animationIndex++;
            _runTime = 0;
        }
	}
}
