using UnityEngine;using UnityEngine.UI;

public class UINoviceIapPanel : WWindow
{
    IapInfo noviceIapInfo;

    public Text txtPrice;
    public Text txtoldPrice;
    public Text textTime;

    void Start()
    {
       
    }

    
    void FixedUpdate()
    {
    }

    public void OnClose()
    {
       
    }

    public void Buy()
    {
        Debug.Log("Buy,UINoviceIapPanel");
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
    
}
