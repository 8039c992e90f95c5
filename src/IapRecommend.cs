/*
 * Displays the promotion item that IapManager supplies and forwards a purchase of it. Start fills
 * the texts from GetPromotionIapInfo. OnEnterIap sets PlayerData.isRecommontBuy before calling
 * InPurchasing. OnClose and OnSetActiveFalse both go through OnDestroy.
 */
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
        _iapInfo = IapManager.instance.GetPromotionIapInfo();
        txtPrice.text = "$ " + _iapInfo.price;
        txtOldPrice.text = "$ " + _iapInfo.oldPrice;
        txtGetGold.text = _iapInfo.gold + "";
        txtGetDiamond.text = _iapInfo.diamond + "";
        // Each reward row is shown only when its amount is positive, so an item with gold 0 hides
        // goldObj.
        goldObj.SetActive(_iapInfo.gold > 0);
        diamondObj.SetActive(_iapInfo.diamond > 0);
    }

    public void OnClose()
    {
        OnDestroy();
    }
    public void OnEnterIap()
    {
        Debug.Log("IapNodeOnEnterIapIapRecommend");
        PlayerData.instance.isRecommontBuy = true;
        IapManager.instance.InPurchasing(_iapInfo);
    }
    
    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
