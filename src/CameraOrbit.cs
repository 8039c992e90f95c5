/*
 * Marks the main camera that orbits the bike in the garage; UIController keeps a reference to it.
 */
using UnityEngine;

public class CameraOrbit : MonoBehaviour
{
}
