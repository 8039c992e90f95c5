using UnityEngine;
using UnityEngine.UI;

public class IapRecommend : WWindow
{
    public static IapRecommend instance
    {
        get { return TSingletonn<IapRecommend>.Instance; }
    }

    public Text txtPrice, txtOldPrice, txtGetGold, txtGetDiamond;
    public Image iapBg;
    public GameObject goldObj, diamondObj;
    public Sprite[] PromotionIapSprites;
    private IapInfo _iapInfo;
    void Start()
    {
        ShowRecommenIap();
    }

    public void ShowRecommenIap()
    {
        
    }

    public void OnClose()
    {
        OnDestroy();
    }
    public void OnEnterIap()
    {
        Debug.Log("IapNodeOnEnterIapIapRecommend");
    }
    
    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
