/*
 * Holds scene UI references; Init passes the HUD to UIManager's singleton instance.
 */
using UnityEngine;

public class UIAdapater : MonoBehaviour {

    public UISettlement settlement;
    public HUD hud;
    void Start()
    {
    }

    public void Init()
    {
        UIManager.instance.hud = hud;
    }

    void Update () {
	
	}
}
