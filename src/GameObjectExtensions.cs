/*
 * Extension returning activeInHierarchy, false whenever any parent is inactive.
 */
using UnityEngine;

public static class GameObjectExtensions
{
	public static bool GetActive(this GameObject target)
	{
		return target.activeInHierarchy;
	}
}
