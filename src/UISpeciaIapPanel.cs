/*
 * Timed special-offer panel. On Start it clears the show flags, restarts a 24-hour expiry if the
 * stored one has passed, fills the reward and price texts from the special IAP info, and reveals
 * an effect a quarter second later. FixedUpdate counts down to the expiry and closes the window
 * once it is reached. Buy starts the purchase, and OnClose reports a close event before closing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
public class UISpeciaIapPanel : WWindow
{
    IapInfo specailIapInfo;
    public Text txtCoin;
    public Text txtDiamond;
    public Text txtPrice;
    public Text txtoldPrice;
    public Text txtAddPersent;

    public Text txtTime;

    public GameObject effectObj;

    // 使用这个进行初始化
    void Start()
    {
        PlayerData.instance.showSpecailPackage = false;
        PlayerData.instance.firstShowSpecialIapKey = false;

        // Negative seconds mean the stored expiry lies in the past.
        if ((PlayerData.instance.specailPackageTime - System.DateTime.UtcNow).TotalSeconds < 0)
        {
            PlayerData.instance.specailPackageTime = System.DateTime.Now.AddHours(24);
        }

        specailIapInfo = IapManager.instance.GetSpecailIapInfo();

        txtCoin.text = specailIapInfo.gold + "";
        txtDiamond.text = specailIapInfo.diamond + "";
        txtPrice.text = "$ " + specailIapInfo.price;

        txtoldPrice.text = "$ " + specailIapInfo.oldPrice;
        txtAddPersent.text = "+" + specailIapInfo.addpercent + "%";
        StartCoroutine(ShowEffect());
    }

    IEnumerator ShowEffect()
    {
        yield return new WaitForSeconds(0.25f);
        effectObj.SetActive(true);

    }
    void FixedUpdate() //固定帧
    {
        TimeSpan span = PlayerData.instance.specailPackageTime - DateTime.UtcNow;
        if (span.TotalSeconds > 0)
        {
            // Hours are total hours rather than the day part, so 25h 3m 9s shows "25 : 03 : 09".
            txtTime.text = ((int)span.TotalHours).ToString().PadLeft(2, '0') + " : " + span.Minutes.ToString().PadLeft(2, '0') + " : " + span.Seconds.ToString().PadLeft(2, '0');
        }
        else
        {
            this.OnDestroy();
        }
    }
    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        // The close is reported with the package id before the window goes away.
        IapManager.instance.GAPackage(specailIapInfo.id, "Close", "Player");
        this.OnDestroy();
    }

    public void Buy()
    {
        Debug.Log("Buy,UISpeciaIapPanel");
        SoundManger.instance.PlayClickSound();
        IapManager.instance.InPurchasing(specailIapInfo);
    }

    public void OnSetActiveFalse()
    {
        this.OnDestroy();
    }
}
