/*
 * Persistent root for the interface. The first instance keeps its grandparent object alive across
 * scene loads, and any later instance destroys its own. On Start it becomes the UIManagerT window
 * parent, creates the ClientManager and shows the camera effect without blur. It also lets panel
 * tweens switch input on and off.
 */
using UnityEngine;
using ClientCore;

public class WindowRoot : WObject
{
    private static GameObject _eventSystem;

    public static WindowRoot current;

    public static ClientManager m_ClientManager;

    private void Awake()
    {
        // A duplicate root removes its whole grandparent hierarchy immediately, so only the first
        // root survives.
        if (current != null)
        {
            Debug.Log("Repeat Inst");
            DestroyImmediate(transform.parent.parent.gameObject);
            return;
        }
        current = this;

        DontDestroyOnLoad(transform.parent.parent.gameObject);
    }

    public void InitRoot()
    {
        // The pool container is created once, found by name, and placed as a child on the root's
        // layer for PrefabPool.
        if (GameObject.Find("_UIPrefabPoolInstance") == null)
        {
            GameObject poolRoot = new GameObject("_UIPrefabPoolInstance");
            poolRoot.transform.SetParent(base.transform);
            poolRoot.transform.localScale = Vector3.one;
            ToolsFunctions.SetLayer(poolRoot, base.gameObject.layer, true);
            PrefabPool.m_UIRootInstance = poolRoot;
        }
    }

    private void OnDestroy()
    {
        if (current == this)
        {
            current = null;
        }
    }

    public void SetEventSystemEnabled(bool bEnabled)
    {
        // Does nothing while _eventSystem is null.
        if (_eventSystem != null)
        {
            _eventSystem.SetActive(bEnabled);
        }
    }

    private void Start()
    {
        TSingleton<UIManagerT>.Singleton.m_gRootTrans = transform;

        m_ClientManager = new ClientManager(gameObject);

        //UI Module
        if (UICameraEffect.Singleton != null)
        {
            GameObject[] objs = new GameObject[] { gameObject };
            UICameraEffect.Singleton.Show(false, false, objs);
        }
    }
    
}
