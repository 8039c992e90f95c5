/*
 * Exposes the scene's UIManager through a static instance set in Awake, along with hud and
 * mainPanel references. Destruction is logged as an error.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    private static UIManager _instance;
    public static UIManager instance
    {
        get
        {
            return _instance;
        }
    }

    [HideInInspector]
    public HUD hud;

    [HideInInspector]
    public MainPanel mainPanel;

    void Awake(){
        _instance = this;
    }

    void OnDestroy() {
        Debug.LogError("Destroy UIMnager");
    }
}
