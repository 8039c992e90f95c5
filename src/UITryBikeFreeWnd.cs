/*
 * Window that offers a vehicle in one of three states: Video (watch an ad to try it), Try (use it
 * free) and Buy (a 60-second discounted purchase). ShowCar stores the state and toggles which
 * texts appear, and OnSure, OnExit and FixedUpdate each branch on that state. A finished video
 * opens this window again in the Try state with the free vehicle. Exiting from Video, closing, and
 * the Buy timeout reset the failed-level counters.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITryBikeFreeWnd : WWindow {

    public Text txtTitle;
    public Text txtMes;
    public Text txtBtn;

    public Text txtname;
    public Text txtprice;
    public Text txtoldprice;
    public Text txttime;

    public GameObject objExit;
    public GameObject objBuyCloseHit;

    public Image vehicleSprie;
    public Image priceOffSprie;

    public Sprite[] vehicleSprites;

    public AnimationTools animation;

    static UITryBikeFreeWnd _instance;
    VehicleCfgInfo _curVehicleCfg;
    IapInfo _curVehicleIapInof;

    TryFreeBkeState _curState;

    System.DateTime leftTime;

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
    }

    public void ShowCar( string title, string mes,string btntxt, int bikeID,TryFreeBkeState sta)
    {
        _curState = sta;
        _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(bikeID);
        // The IAP lookup is offset by 30 from the bike ID, so bike 2 looks up IAP entry 32.
        _curVehicleIapInof = IapManager.instance.GetIapInfoFromID(bikeID+30);
        // Sprites are indexed from zero, so bike ID 1 uses vehicleSprites[0].
        vehicleSprie.sprite = vehicleSprites[bikeID - 1];
        txtTitle.text = title;
        txtMes.text = mes;
        txtBtn.text = btntxt;
        // The close hint is hidden on every show; only OnExit in the Buy state turns it on.
        objBuyCloseHit.SetActive(false);
        // Video and Try show the same texts; only Video shows the exit button.
        if(_curState ==TryFreeBkeState.Video)
        {
            objExit.SetActive(true);
            txtname.gameObject.SetActive(true);
            txtprice.gameObject.SetActive(false);
            txtoldprice.gameObject.SetActive(false);
            txttime.gameObject.SetActive(false);
            priceOffSprie.gameObject.SetActive(false);
            txtname.text = _curVehicleCfg.name;
        }
        else if (_curState == TryFreeBkeState.Try)
        {
            objExit.SetActive(false);
            txtname.gameObject.SetActive(true);
            txtprice.gameObject.SetActive(false);
            txtoldprice.gameObject.SetActive(false);
            txttime.gameObject.SetActive(false);
            priceOffSprie.gameObject.SetActive(false);
            txtname.text = _curVehicleCfg.name;
        }
        else if (_curState == TryFreeBkeState.Buy)
        {
            objExit.SetActive(true);
            txtname.gameObject.SetActive(false);
            txtprice.gameObject.SetActive(true);
            txtoldprice.gameObject.SetActive(true);
            txttime.gameObject.SetActive(true);
            priceOffSprie.gameObject.SetActive(true);

            txtprice.text = "$ " + _curVehicleIapInof.price;
            txtoldprice.text = "$ " + _curVehicleIapInof.oldPrice;

            // The deadline is one minute from now in local time. The label starts at 01:00 and
            // FixedUpdate updates it from then on.
            leftTime = System.DateTime.Now.AddSeconds(60);
            txttime.text = "time left : 01:00";
        }
    }
    void FixedUpdate() //固定帧
    {
        if(_curState ==TryFreeBkeState.Buy)
        {
            System.TimeSpan span = leftTime - System.DateTime.Now;
            if (span.TotalSeconds > 0)
            {
                // Minutes are fixed at 00 because the span starts at 60 seconds; for example, 42.7
                // s left shows "00:42".
                txttime.text = "time left : 00:" + span.Seconds.ToString().PadLeft(2,'0');
            }
            else
            {
                txttime.text = "time left : 00:" + "00";
                // On timeout the failed-level counters are reset and the window is only
                // deactivated, not destroyed.
                PlayerData.instance.totalLevelFailedCount = 0;
                PlayerData.instance.curFailedLevelGroup = 0;
                this.gameObject.SetActive(false);
            }
        }
    }
    public void OnSure()
    {
        Debug.Log("OnSure,UITryBikeFreeWnd");
        SoundManger.instance.PlayClickSound();
        if (_curState == TryFreeBkeState.Video)
        {
            // The callback does not use code. It opens the Try state with whatever
            // GetFreeVehicleInfo returns, which can differ from the vehicle shown here.
            AdManager.instance.PlayVideo(AdManager.FREEBIKE_TYPE, (code) =>
            {
                VehicleCfgInfo info = VehicleManager.instance.GetFreeVehicleInfo();

                UITryBikeFreeWnd ui = ClientCore.TSingleton<ClientCore.UIManagerT>.Singleton.ShowWindow("TryBikeFreeWindowPanel").GetGameObject().GetComponent<UITryBikeFreeWnd>();

                ui.ShowCar(Language.instance.GetText(70), Language.instance.GetText(100), Language.instance.GetText(97), info.id, TryFreeBkeState.Try);
            });
        }
        else if (_curState == TryFreeBkeState.Try)
        {
            // The free bike is marked as in use and the level is reset before the window closes
            // through OnExit.
            PlayerData.instance.UseFreeBike = true;
			LevelManager.instance.ResetLevel();
            OnExit();
        }
        else if(_curState == TryFreeBkeState.Buy)
        {
            // The flag is set before the purchase call.
            PlayerData.instance.BuyFreeBike = true;
            IapManager.instance.InPurchasing(_curVehicleIapInof);
        }
    }

    public void OnExit()
    {
        SoundManger.instance.PlayClickSound();
        if (_curState == TryFreeBkeState.Video)
        {
            PlayerData.instance.totalLevelFailedCount = 0;
            PlayerData.instance.curFailedLevelGroup = 0;
            this.OnDestroy();
        }
        else if (_curState == TryFreeBkeState.Try)
        {
            this.OnDestroy();
        }
        else if (_curState == TryFreeBkeState.Buy)
        {
            // In the Buy state exit does not close the window; it only shows the close hint, and
            // the window stays open.
            objBuyCloseHit.SetActive(true);
        }
    }


    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        // OnClose closes in every state and always resets the counters, unlike OnExit.
        PlayerData.instance.totalLevelFailedCount = 0;
        PlayerData.instance.curFailedLevelGroup = 0;
        this.OnDestroy();
    }

    public void OnActiveFalse()
    {
        this.OnDestroy();
    }
}
