/*
 * Shows the novice purchase offer. Start looks it up by IapManager.noviceID and fills the current
 * and old prices. Buy starts the purchase, and OnClose reports a close event and shuts the window.
 */
using UnityEngine;using UnityEngine.UI;

public class UINoviceIapPanel : WWindow
{
    IapInfo noviceIapInfo;

    public Text txtPrice;
    public Text txtoldPrice;
    public Text textTime;

    void Start()
    {
        // Buy and OnClose both use noviceIapInfo, so this lookup must succeed first.
        noviceIapInfo = IapManager.instance.GetIapInfoFromID(IapManager.noviceID);
        txtPrice.text = "$ " + noviceIapInfo.price;
        txtoldPrice.text = "$ " + noviceIapInfo.oldPrice;
    }

    
    void FixedUpdate()
    {
    }

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        IapManager.instance.GAPackage(noviceIapInfo.id, "Close", "Player");
        OnDestroy();
    }

    public void Buy()
    {
        Debug.Log("Buy,UINoviceIapPanel");
        SoundManger.instance.PlayClickSound();
        IapManager.instance.InPurchasing(noviceIapInfo);
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
    
}
