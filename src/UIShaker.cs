/*
 * Jitters the object around the world position captured in Start. Shake sets the strength to
 * shakeIntensity, and Update then decays it linearly to zero.
 */
using UnityEngine;

public class UIShaker : MonoBehaviour
{
    public float shakeDecay = 5f;
    public float shakeIntensity = 2f;

    private Vector3 _originPosition;
    private float _shakeVal;
    private Transform _trans;

    public void Shake()
    {
        _shakeVal = shakeIntensity;
    }

    void Start()
    {
        _trans = transform;
        _originPosition = _trans.position;
    }

    void Update()
    {
        if (_shakeVal > 0)
        {
            // With the defaults, 2 / 5 gives a 0.4-second shake. The last frame clamps to 0, which
            // puts the object back exactly at its origin.
            _shakeVal = Mathf.Max(0, _shakeVal - shakeDecay * Time.deltaTime);
            _trans.position = _originPosition + Random.insideUnitSphere*_shakeVal;
        }
    }
}
