/*
 * Marks a light of a traffic car; VehicleObject collects them in hierarchy order.
 */
using UnityEngine;

public class VehicleLight : MonoBehaviour
{
}
