/*
 * Gives the one live component of type T. A cached instance is kept while its object lives; once
 * it is destroyed, the instance is looked up again among the live objects, inactive ones
 * included. Only when none exists is one created, on a new object of the current scene.
 */
using UnityEngine;

public class TSingletonn<T> where T : MonoBehaviour
{
    private static T s_Instance;

    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = Object.FindObjectOfType<T>(true);
                if (s_Instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    s_Instance = go.AddComponent<T>();
                }
            }

            return s_Instance;
        }
    }
}
