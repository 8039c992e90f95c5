/*
 * A reusable dialog window. Each Show variant activates the object, picks which content group or
 * result label is visible, and stores the callbacks for the confirm and exit buttons. OnDoSth runs
 * onSure and OnExit runs onClose, and each calls OnDestroy only when its callback is set; OnCancle
 * and OnClose call OnDestroy without running either. Callbacks persist between calls, so Show and
 * ShowPayBack leave onClose as an earlier call set it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UICommonWnd : WWindow
{
    public Text txtContent;
    public Text txtPaySucss;
    public Text txtPayFail;
    public Text txtBuyCar;
    public Text txtBtn;
    public Text txtGold;
    public Text txtCash;
    private static UICommonWnd _instance;

    public GameObject objBuyCar;
    public GameObject objBuyGold;
    public GameObject objBuyCash;

    public Action onSure;
    public Action onClose;
    public AnimationTools animation;

    private void Awake()
    {
        _instance = this;
    }

    void Start()
    {
    }

    void Update()
    {

    }

    public void Show(string content, Action sureAction)
    {
        gameObject.SetActive(true);
        onSure = sureAction;
        if (txtContent != null)
        {
            txtContent.text = content;
        }
    }

    public void ShowPayBack(bool payScus, Action sureAction)
    {
        gameObject.SetActive(true);

        if (payScus)
        {
            txtPaySucss.gameObject.SetActive(true);
            txtPayFail.gameObject.SetActive(false);
        }
        else
        {
            txtPaySucss.gameObject.SetActive(false);
            txtPayFail.gameObject.SetActive(true);
        }

        onSure = sureAction;
    }

    /// <summary>
    /// Looks the text up by id in Language and forwards it to the string overload.
    /// </summary>
    public void Show(int txtId, Action sureAction)
    {
        Show(Language.instance.GetText(txtId), sureAction);
    }

    /// <summary>
    /// Only stores the two callbacks and does not activate the object, so the window must already
    /// be visible, as it is when UIDailyItem opens it through UIManagerT.
    /// </summary>
    public void ShowDoubleRewards(Action doPlay, Action doExit)
    {
        onSure = doPlay;
        onClose = doExit;
    }

    /// <summary>
    /// Each buy variant turns on its own group and turns off the other two, so exactly one group is
    /// visible, and it relabels the shared button.
    /// </summary>
    public void ShowBuyCarNeedGold(string mes, Action doPlay, Action doExit)
    {
        gameObject.SetActive(true);

        objBuyCar.SetActive(true);
        objBuyGold.SetActive(false);
        objBuyCash.SetActive(false);
        txtBtn.text = "UNLOCK";

        txtBuyCar.text = mes;
        onSure = doPlay;
        onClose = doExit;
    }

    public void ShowBuyGold(string price, string gold, Action doPlay, Action doExit)
    {
        gameObject.SetActive(true);

        objBuyCar.SetActive(false);
        objBuyGold.SetActive(true);
        objBuyCash.SetActive(false);
        txtBtn.text = price;
        txtGold.text = gold;

        onSure = doPlay;
        onClose = doExit;
    }

    public void ShowBuyCash(string price, string cash, Action doPlay, Action doExit)
    {
        gameObject.SetActive(true);

        objBuyCar.SetActive(false);
        objBuyGold.SetActive(false);
        objBuyCash.SetActive(true);
        txtBtn.text = price;
        txtCash.text = cash;

        onSure = doPlay;
        onClose = doExit;
    }

    public void OnDoSth()
    {



        SoundManger.instance.PlayClickSound();
        // With no onSure set, the click only plays the sound and the window stays open.
        if (onSure != null)
        {
            onSure();
            //取消显示按钮使用
            this.OnDestroy();
        }
    }

    public void OnExit()
    {
        SoundManger.instance.PlayClickSound();
        if (onClose != null)
        {
            onClose();
            this.OnDestroy();
        }
    }

    public void OnCancle()
    {
        SoundManger.instance.PlayClickSound();
        this.OnDestroy();
        // Cancelling also hides the native ad of AdManager's current ad.
        AdManager.instance.curAd.HideNative();
    }

    /// <summary>
    /// 关闭当前窗口
    /// </summary>
    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        OnDestroy();
    }
}
