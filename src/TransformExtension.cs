/*
 * Finds a child by path and returns its T component; a missing child throws a
 * NullReferenceException.
 */
using UnityEngine;

public static class TransformExtension {

    public static T FindChild<T>(this Transform transform, string controlName)
    {
        return transform.Find(controlName).GetComponent<T>();
    }	
}
