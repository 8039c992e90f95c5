/*
 * A window for a gold pack offer, reached through a TSingletonn instance, with price and gold text
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class IapGoldPackage : WWindow
{
    public Text txtPrice;
    public Text txtOldPrice;
    public Text txtGetGold;
    private IapInfo _iapInfo;
    public static IapGoldPackage instance {
        get { return TSingletonn<IapGoldPackage>.Instance; }
    }

    // Use this for initialization
    void Start()
    {
        ShowRecommenIap();
    }

    public void ShowRecommenIap()
    {
        Debug.Log("ShowRecommenIap");
        _iapInfo = IapManager.instance.GetGoldPackageIapInfo();
        txtPrice.text = "$ " + _iapInfo.price;
        txtOldPrice.text = "$ " + _iapInfo.oldPrice;
        txtGetGold.text = _iapInfo.gold + "";
    }

    /// <summary>
    /// Plays the click sound and closes the window through OnDestroy. It then reports a close event
    /// to IapManager using the stored offer's id.
    /// </summary>
    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        OnDestroy();
        IapManager.instance.GAPackage(_iapInfo.id, "Close", "Player");
    }

    public void OnEnterIap()
    {
        Debug.Log("OnEnterIap");
        PlayerData.instance.isGoldPackageBuy = true;
        IapManager.instance.InPurchasing(_iapInfo);
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
