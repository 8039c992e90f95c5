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

    }

    bool ShowChristmasPanel()
    {
        return false;
    }

    void FixedUpdate()
    {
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
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
