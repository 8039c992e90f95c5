/*
 * Shows a holiday purchase offer. Start copies the gold, diamond, price, old price and bonus
 * percent of IapManager's holiday offer into the labels, and Buy starts a purchase of that same
 * offer. The panel calls OnDestroy as soon as HolidayGiftManager reports no holiday.
 */
using ClientCore;
using UnityEngine;
using UnityEngine.UI;

public class UIChristmasPanel : WWindow
{


    private IapInfo christmasIapInfo;
    public Text txtCoin;
    public Text txtDiamond;
    public Text txtPrice;
    public Text txtoldPrice;
    public Text txtAddPersent;
    public Text txtTime;
    void Start()
    {
        christmasIapInfo = IapManager.instance.GetChristmasIapInfo();
        txtCoin.text = christmasIapInfo.gold + "";
        txtDiamond.text = christmasIapInfo.diamond + "";
        txtPrice.text = "$ " + christmasIapInfo.price;
        txtoldPrice.text = "$ " + christmasIapInfo.oldPrice;
        txtAddPersent.text = "+" + christmasIapInfo.addpercent + "%";
    }

    /// <summary>
    /// True while haveHoliDay holds any non-zero value.
    /// </summary>
    bool ShowChristmasPanel()
    {
        return HolidayGiftManager.instance.haveHoliDay != 0;
    }

    /// <summary>
    /// Runs every physics step, so the panel goes away within one step of the holiday flag becoming
    /// zero.
    /// </summary>
    void FixedUpdate()
    {
        if (!ShowChristmasPanel())
        {
            OnDestroy();
        }
    }

    /// <summary>
    /// 关闭当前窗口
    /// </summary>
    public void OnClose()
    {
        OnDestroy();
    }

    public void Buy()
    {
        Debug.Log("Buy,UIChristmasPanel");
        SoundManger.instance.PlayClickSound();
        IapManager.instance.InPurchasing(christmasIapInfo);
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
