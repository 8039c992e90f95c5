/*
 * Orbits the object around rotationCenter on the world up axis at speed degrees per second, while
 * the shared static rotating flag is true.
 */
using UnityEngine;

public class AutoRotateCamera : MonoBehaviour {
    public Transform rotationCenter;
    public float speed = 30f;

    public static bool rotating = true;

    // Update is called once per frame
    void Update()
    {
        if (rotating)
        {
            transform.RotateAround(rotationCenter.position, Vector3.up, speed * Time.deltaTime);
        }

    }
}
