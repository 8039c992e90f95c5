/*
 * Shows one store item and starts buying it when its button is clicked. Init must run before any
 * click so _iapInfo is set. Start connects buyBtn to OnEnterIap, which plays a click sound and
 * hands the stored item to IapManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class IapNode : MonoBehaviour
{
    public Button buyBtn;
    public Text txtPrice;
    public Text txtGet;
    public Text txtAddPercent;
    public Text txtTotalNum;
    public Image iconImg;
    public Image hotImg;
    public Image valueImg;
    public Image addprecentImg;
    public Image noadsImg;
    private IapInfo _iapInfo;
    public int specailIap;
    public Sprite[] PromotionIapSprites;


    void Start()
    {
        Debug.Log("IapNode,Start");
        this.buyBtn.onClick.AddListener(OnEnterIap);
    }
    public void Init(IapInfo iapInfo)
    {
        _iapInfo = iapInfo;
        txtPrice.text = "$ " + iapInfo.price;
        // Shows gold when gold is positive, otherwise diamond; e.g. gold 0 and diamond 50 displays
        // 50.
        txtGet.text = (iapInfo.gold > 0 ? iapInfo.gold : iapInfo.diamond) + "";
    }
    private void OnEnterIap()
    {
        Debug.Log("IapNodeOnEnterIap");
        SoundManger.instance.PlayClickSound();
        IapManager.instance.InPurchasing(_iapInfo);
    }
    
    #region
    void FixedUpdate()
    {

    }
    #endregion
}
