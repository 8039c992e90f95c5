/*
 * Drives the garage screen, where the player steps through vehicles by id, buys or unlocks them,
 * upgrades their attributes, and switches between the bike, attribute and glove views. Start
 * chooses the first vehicle from the guide flags and any pending purchase. Refresh(id) then loads
 * that vehicle's config, fills the texts and attribute bars, and re-applies the current view
 * through ChangeGaragePanelType. Buying and upgrading change PlayerData gold and vehicle levels,
 * call Refresh again and save, while real-money purchases go to IapManager. _curId,
 * _curVehicleCfg, _curVehicle and the static garagePanelType are shared by every handler, so
 * Refresh must have run for a vehicle before its buy or upgrade handlers are used.
 */
using System.Collections;
using System.Collections.Generic;
using ClientCore;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Quabetec;

public class GaragePanel : MonoBehaviour
{
    public AudioSource leveupSound;
    public AudioSource unlockSound;
    public AudioSource clickSound;
    public Transform leveupEffect;

    /// <summary>
    /// Id of the vehicle on screen; ids run from 1 to the number of vehicle configs, and Refresh
    /// only changes this when a config exists for the requested id.
    /// </summary>
    public  int  _curId = 1;
    public Text txtName;
    public Text txtPrice;
    public Text txtNeedLevel;
    public Text txtNoviceTip;
    public Text txtLife;
    public UIEnergyBar[] attrBars;
    public VehicleUpgradeItem[] upgradeItems;
    public GameObject guideUpAttribute;
    public GameObject guideBuyMotor;
    public GameObject guideChangeGarageType;
    public Text txtGuidePrice;
    public GameObject noviceObj;
    public GameObject btnBuy;
    public GameObject btnUse;
    public GameObject lockPanel;
    public GameObject levelUpPanel;
    public GameObject bikePanel;
    public GameObject ignoreEventBg;
    /// <summary>
    /// Static, so the chosen view survives this panel being rebuilt; each Refresh re-applies it.
    /// </summary>
    public static GaragePanelType garagePanelType { get; set; }
    public Button btnPlay;
    public GameObject btnBuyDot;
    public GameObject upDot;
    public GameObject bikeDot;
    public GameObject gloveDot;
    public Sprite[] vehicleSprites;
    public GameObject[] typeHighLight;

    VehicleCfgInfo _curVehicleCfg;
    VehicleInfo _curVehicle;
    GameObject _curMotor;

    public MultiImageButton btnPrev;
    public MultiImageButton btnNext;

    /// <summary>
    /// Fixed gold cost of the guided first upgrade; players with less gold are charged 80% of what
    /// they have instead.
    /// </summary>
    private int guidePrice = 1000;
    /// <summary>
    /// Ids of the two vehicles whose locked state offers a real-money package instead of the gold
    /// price.
    /// </summary>
    private int carfive = 5;
    private int carten = 10;
    private IapInfo carIapInfo;
    /// <summary>
    /// Whether the vehicle on screen is owned; FixedUpdate uses it to hide the upgrade dot for
    /// unowned vehicles.
    /// </summary>
    private bool _haveCurBie = true;

    /// <summary>
    /// Scroll positions indexed by vehicle slot, filled once by SetCarPositions.
    /// </summary>
    List<float> carPositions;

    public static GaragePanel instance
    {
        get { return _instance; }
    }
    private static GaragePanel _instance;

    /// <summary>
    /// Keeps only the first instance as the static instance; later copies leave it unchanged.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    DeformVignette _deform;
    // Use this for initialization
    void Start()
    {
        // Needs an object tagged EffectCamera carrying DeformVignette, since the guide steps
        // toggle and move its vignette.
        _deform = GameObject.FindGameObjectWithTag("EffectCamera").GetComponent<DeformVignette>();

        SetCarPositions();

        // The upgrade guide opens on the attribute view and shows its price: 1000 if affordable,
        // otherwise 80% of gold, e.g. 600 gold shows 480, which OnLevelUp then charges.
        if (PlayerData.instance.guideToUpAttribute)
        {
            guideUpAttribute.SetActive(true);
            if(PlayerData.instance.gold >= guidePrice)
            {
                txtGuidePrice.text = "" + guidePrice;
            }
            else
            {
                txtGuidePrice.text = "" + (int)(PlayerData.instance.gold * 0.8f);
            }
            garagePanelType = GaragePanelType.Attribute;
            ignoreEventBg.SetActive(true);
            _deform.enabled = true;
            _deform.vignetteCenterRadius = new Vector4(0.4f, 0.6f, 0.35f, 0.6f);
        }
        else
        {
            if(PlayerData.instance.newBieBuyMotor)
            {
                guideBuyMotor.SetActive(true);
                ignoreEventBg.SetActive(true);
                _deform.enabled = true;
            }
            garagePanelType = GaragePanelType.Bike;
        }

        // Looks up a vehicle the player's experience has qualified for; it is only shown when the
        // buyBike flag is also set, and that flag is cleared so this happens once.
        var buyInfo = VehicleManager.instance.GetVehicleInfoWithPlayerExp();

        //是否弹出购买面板， 如果玩家的经验满足了一个新摩托车的话， 默认停留在那辆摩托车的界面上
        if (buyInfo != null && PlayerData.instance.buyBike)
        {
            PlayerData.instance.buyBike = false;
            Refresh(buyInfo.id);
            _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(buyInfo.id);
            // Adopting the existing preview model first lets LoadMotor destroy it and keep its
            // rotation instead of leaving two models in the scene.
            _curMotor = PlayerData.instance.curPreviewMotor;
            LoadMotor(_curVehicleCfg);
        }
        else if(PlayerData.instance.newBieBuyMotor)
        {
            Refresh(1);
            _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(1);
            _curMotor = PlayerData.instance.curPreviewMotor;
            LoadMotor(_curVehicleCfg);
        }
        else
        {
            // Without a pending purchase or guide, the vehicle in use is shown and the preview
            // model already in the scene is kept as it is.
            Refresh(PlayerData.instance.curUseVehicle);
            _curMotor = PlayerData.instance.curPreviewMotor;
        }

        // The special-offer check only runs when no purchase, guide step or novice purchase window
        // is competing for the screen.
        if (!PlayerData.instance.buyBike && !PlayerData.instance.guideToUpAttribute
            && !PlayerData.instance.newBieBuyMotor && !TSingleton<UIManagerT>.Singleton.GetWindowActive("NoviceIapPanel"))
        {
            HaveEnoughGoldToUpAttribute();
        }
    }

    void OnEnable()
    {
    }
    /// <summary>
    /// 刷新摩托车生命UI
    /// </summary>
    public void RefreshMotorLife()
    {
        // Requires _curVehicleCfg to be set by Refresh; the shown life is the config value plus
        // the player's bonus.
        txtLife.text = "+ " + (_curVehicleCfg.life + PlayerData.instance.addMotorLife);
    }

    void SetCarPositions()
    {
        if (carPositions == null)
        {
            carPositions = new List<float>();
            var count = VehicleManager.instance._vehicleInfos.Count;
            for (int i = 0; i < count; i++)
            {
                // Maps slot i to (i-3)/(count-5), so slot 3 sits at 0 and slot count-2 at 1; with
                // 10 vehicles, slot 5 gives 2/5 = 0.4.
                carPositions.Add((i-3) * 1.0f / (count-3-3+1));
            }
        }
    }

    /// <summary>
    /// Central redraw for a vehicle id; if no config exists for the id, _curVehicleCfg becomes null
    /// and the rest of the panel keeps its previous state.
    /// </summary>
    public void Refresh(int id)
    {
        SetCarPositions();
        _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(id);
        if (_curVehicleCfg != null)
        {
            _curId = id;
            RefreshPrevAndNextBtnState();
            // 为ui上的摩托车名称和生命赋值
            txtName.text = _curVehicleCfg.name;
            txtPrice.text = _curVehicleCfg.gold + "";
            //判断摩托车是否以解锁
            VehicleInfo boughtVehicle = PlayerData.instance.GetBoughtVehicle(_curId);
            txtLife.text = "+ " + (_curVehicleCfg.life + PlayerData.instance.addMotorLife);
            // 摩托车解锁等级
            txtNeedLevel.text = Language.instance.GetText(68) + " " + _curVehicleCfg.level;

            //如果解锁等级了 就模拟点击使用这辆摩托车了
            if (boughtVehicle != null)
            {
                _haveCurBie = true;
                btnPlay.gameObject.SetActive(true);
                txtNeedLevel.gameObject.SetActive(false);
                btnBuyDot.SetActive(false);
                // Must be assigned before RefreshUpgradePanel, because GetLevelUpInfo reads the
                // attribute levels from _curVehicle.
                _curVehicle = boughtVehicle;
                // 刷新摩托车的属性加成
                for (int i = 0; i < 3; i++)
                {
                    attrBars[i].Show((int)boughtVehicle.attrLevel[i], _curVehicleCfg.startAttr[i], _curVehicleCfg.maxAttr[i], _curVehicleCfg.maxLevelAttr[i], i, false);
                }
                lockPanel.SetActive(false);
                // Browsing onto an owned vehicle makes it the vehicle in use straight away.
                OnUse();
                RefreshUpgradePanel();
            }
            else
            {
                _haveCurBie = false;
                btnPlay.gameObject.SetActive(false);
                txtNoviceTip.gameObject.SetActive(false);
                // Vehicles 5 and 10 show a package price; carIapInfo is stored here and OnBuy
                // relies on it, so Refresh must have visited one of these ids before it is bought.
                if (_curId == carfive || _curId == carten)
                {
                    noviceObj.SetActive(false);
                    txtNoviceTip.gameObject.SetActive(true);
                    if (_curId == carfive)
                    {
                        //文案不同了
                        if (PlayerData.instance.noviceIap)
                        {
                            // The package for vehicle 5 depends on the noviceIap flag; OnBuy
                            // purchases whichever package was stored here.
                            carIapInfo = IapManager.instance.GetIapInfoFromID(21);
                        }
                        else
                        {
                            carIapInfo = IapManager.instance.GetIapInfoFromID(35);
                        }
                    }
                    else if (_curId == carten)
                    {
                        carIapInfo = IapManager.instance.GetIapInfoFromID(40);
                    }
                    txtNoviceTip.text = "$ " + carIapInfo.price;
                }
                else
                {
                    noviceObj.SetActive(true);
                }
                // The level requirement is shown only while the player's level is below the
                // vehicle's level.
                txtNeedLevel.gameObject.SetActive(PlayerExpManager.instance.GetPlayerLever() < _curVehicleCfg.level);
                btnBuy.SetActive(true);
                lockPanel.SetActive(true);
                //未解锁刷新摩托车族性
                for (int i = 0; i < 3; i++)
                {
                    attrBars[i].Show(0, _curVehicleCfg.startAttr[i], _curVehicleCfg.maxAttr[i], _curVehicleCfg.maxLevelAttr[i], i, false);
                }
            }
            // Re-applies the current view so the panels and scroll position match the new vehicle.
            ChangeGaragePanelType((int)garagePanelType);
        }
    }
    /// <summary>
    /// 刷新摩托车最大属性的 升级价格
    /// </summary>
    private void RefreshUpgradePanel()
    {
        // Each item shows the cost of that attribute's next level; the index doubles as the
        // VehicleAttr value.
        for (int i = 0; i < upgradeItems.Length; ++i)
        {
            //最大属性的升级价格， 当前等级
            upgradeItems[i].SetLevelUpInfo(GetLevelUpInfo((VehicleAttr)i), i);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Smooth-scroll state: while _lerp is set, FixedUpdate eases the bike list toward
    /// _lerp_target.
    /// </summary>
    bool _lerp;
    float _lerp_target;
    void FixedUpdate()
    {
        if (_lerp && garagePanelType == GaragePanelType.Bike)
        {
            // Each step moves 5*deltaTime of the remaining distance, so the scroll slows as it
            // nears the target and stops once within 0.0005.
            GameObject.Find("bike_Scroll").GetComponent<ScrollRect>().horizontalNormalizedPosition = Mathf.Lerp(
                GameObject.Find("bike_Scroll").GetComponent<ScrollRect>().horizontalNormalizedPosition,
                _lerp_target,
                5 * Time.deltaTime);

            if (Mathf.Abs(GameObject.Find("bike_Scroll").GetComponent<ScrollRect>().horizontalNormalizedPosition - _lerp_target) < 0.0005f)
            {
                _lerp = false;
            }
        }
        // The notification dots are recomputed on every fixed step, so they follow gold and level
        // changes made anywhere.
        upDot.SetActive(_haveCurBie && VehicleManager.instance.CanUpGrade());
        bikeDot.SetActive(VehicleManager.instance.CanBuyCar());
        gloveDot.SetActive(VehicleManager.instance.CanBuyGlove());
    }

    /// <summary>
    /// Acts only when no upgrade is possible: the first time it arms and opens the special offer
    /// with a one-day expiry, later it reopens the offer while it is still available and flagged to
    /// show.
    /// </summary>
    void HaveEnoughGoldToUpAttribute()
    {
        if (!VehicleManager.instance.CanUpGrade())
        {
            if (PlayerData.instance.firstShowSpecialIapKey)
            {
                PlayerData.instance.haveSpecailPackage = true;
                PlayerData.instance.showSpecialIapIcon = true;
                PlayerData.instance.totalCancelPayKey = 3;
                PlayerData.instance.totalCancelPayKey = 1;
                PlayerData.instance.specailPackageTime = System.DateTime.Now.AddDays(1f);
                TSingleton<UIManagerT>.Singleton.ShowWindow("SpecialIapPanel", new Object[0]);
            }
            else
            {
                if (PlayerData.instance.haveSpecailPackage && PlayerData.instance.showSpecailPackage)
                {
                    TSingleton<UIManagerT>.Singleton.ShowWindow("SpecialIapPanel", new Object[0]);
                }
            }
        }
    }
    /// <summary>
    /// 购买金币窗口
    /// </summary>
    /// <param name="needGold"></param>
    public void BuyGold(int needGold , bool lockCar)
    {
        // Asks IapManager for the gold package covering needGold and offers it in the common
        // window; confirming starts that purchase and cancelling does nothing.
        Debug.Log("GaragePanel,BuyGold");

        //获取下一个金币包的钱
        IapInfo iapinfo = IapManager.instance.GetIapInfoWithNeedGold(needGold);
        TSingleton<UIManagerT>.Singleton.ShowWindow("CommonWindowPanel", new Object[0]).GetGameObject().GetComponent<UICommonWnd>().ShowBuyGold("$ " + iapinfo.price, iapinfo.gold + "", () =>
        {
            IapManager.instance.InPurchasing(iapinfo);
        }, () =>
        {

        });
    }

    [ComBind]
    public void BackToEntryScene()
    {
        AdManager.instance.curAd.HideBanner();
        SceneManager.LoadScene("Entry");
    }

    /// <summary>
    /// 购买摩托车
    /// </summary>
    [ComBind]
    public void OnBuy()
    {
        // Vehicles 5 and 10 are bought with real money through the stored package; every other
        // vehicle costs gold and, below its level, also needs an unlock key.
        Debug.Log("GaragePanel,OnBuy");

        if (_curId == carfive)
        {
            Debug.Log("GaragePanel,OnBuy1");
            PlayerData.instance.garageBuyNovicePacage = true;
            if (PlayerData.instance.noviceIap)
            {
                Debug.Log("GaragePanel,OnBuy2");
                IapManager.instance.InPurchasing(carIapInfo);
            }
            else
            {
                IapManager.instance.InPurchasing(carIapInfo);
            }

        }
        else if (_curId == carten)
        {
            Debug.Log("GaragePanel,OnBuy3");
            PlayerData.instance.garageBuyNovicePacage = true;
            IapManager.instance.InPurchasing(carIapInfo);
        }
        else
        {
            // Only used when gold is short, where it is positive: a price of 3000 with 1800 gold
            // asks the gold window for 1200.
            int needGolds = (_curVehicleCfg.gold - PlayerData.instance.gold);
            //经验值已经足够了
            if (PlayerExpManager.instance.GetPlayerLever() >= _curVehicleCfg.level)
            {
                Debug.Log("GaragePanel,OnBuy4");
                //钱够了
                if (PlayerData.instance.gold >= _curVehicleCfg.gold)
                {
                    Debug.Log("GaragePanel,OnBuy5");
                    PlayUnLockSound();
                    Umeng.GA.Buy(_curVehicleCfg.name, 1, _curVehicleCfg.gold);
                    PlayerData.instance.Buy(_curVehicleCfg);
                    PlayerData.instance.gold -= _curVehicleCfg.gold;
                    Refresh(_curId);
                    PlayerData.instance.Save();
                }
                else
                {
                    BuyGold(needGolds, true);
                }


            }
            else
            {
                //最多两个主动解锁车的钥匙
                if (PlayerData.instance.unlockMotorKey > 0)
                {
                    // Below the vehicle's level a key allows the purchase; the key is spent only
                    // when the gold purchase goes through.
                    Debug.Log("GaragePanel,OnBuy6");
                    if (PlayerData.instance.gold >= _curVehicleCfg.gold)
                    {
                        Debug.Log("GaragePanel,OnBuy7");
                        PlayUnLockSound();
                        Umeng.GA.Buy(_curVehicleCfg.name, 1, _curVehicleCfg.gold);
                        PlayerData.instance.Buy(_curVehicleCfg);
                        PlayerData.instance.gold -= _curVehicleCfg.gold;
                        Refresh(_curId);

                        //用掉了一个解锁摩托车的钥匙
                        PlayerData.instance.unlockMotorKey--;

                        PlayerData.instance.Save();
                    }
                    else
                    {

                        BuyGold(needGolds, true);
                    }
                }
                else
                {
                    //如果金币钱足够， 给一个玩家购买摩托车车的钥匙
                    if (PlayerData.instance.gold >= _curVehicleCfg.gold)
                    {
                        Debug.Log("GaragePanel,OnBuy8");
                        // With enough gold but no key, package 23 is bought, and the flag marks
                        // the purchase as coming from the garage.
                        PlayerData.instance.garageIapGetKey = true;

                        //服务器暂时没有金币付费
                        IapManager.instance.InPurchasing(IapManager.instance.GetIapInfoFromID(23));
                    }
                    else
                    {
                        Debug.Log("GaragePanel,OnBuy9");
                        BuyGold(needGolds, true);
                    }
                }

            }
        }
    }

    /// <summary>
    /// Guide step: buys the vehicle on screen without the level or gold checks of OnBuy, then moves
    /// the vignette and shows the next guide prompt.
    /// </summary>
    public void OnGuideBuy()
    {
        PlayUnLockSound();
        PlayerData.instance.Buy(_curVehicleCfg);
        PlayerData.instance.gold -= _curVehicleCfg.gold;
        Refresh(_curId);
        PlayerData.instance.Save();
        Umeng.GA.Buy(_curVehicleCfg.name, 1, _curVehicleCfg.gold);

        guideBuyMotor.SetActive(false);
        _deform.vignetteCenterRadius = new Vector4(0.4f, 0.6f, 0.35f, 0.6f);
        guideChangeGarageType.SetActive(true);
    }

    /// <summary>
    /// Refresh runs first because LoadMotor uses the config it sets; past the last id the config is
    /// null, so the old model is removed and none is loaded.
    /// </summary>
    [ComBind]
    public void OnNext()
    {
        Refresh(_curId + 1);
        LoadMotor(_curVehicleCfg);
    }
    [ComBind]
    public void OnPlayNext()
    {
        OnUse();
    }

    [ComBind]
    public void OnPrev()
    {
        Refresh(_curId - 1);
        LoadMotor(_curVehicleCfg);
    }

    /// <summary>
    /// Prev is disabled on id 1 and Next on the last id, which equals the number of configs.
    /// </summary>
    void RefreshPrevAndNextBtnState()
    {
        btnPrev.interactable = true;
        btnNext.interactable = true;

        if (_curId == 1)
        {
            btnPrev.interactable = false;
        }
        else if (_curId == VehicleManager.instance._vehicleInfos.Count)
        {
            btnNext.interactable = false;
        }
    }

    /// <summary>
    /// The new model keeps the old model's rotation so the view does not jump; the first model
    /// starts at 120 degrees around y.
    /// </summary>
    public void LoadMotor(VehicleCfgInfo vehicleCfg)
    {
        Vector3 rotation = new Vector3(0, 120, 0);
        if (_curMotor != null)
        {
            rotation = _curMotor.transform.localEulerAngles;
            Destroy(_curMotor);
            _curMotor = null;
        }

        if (vehicleCfg != null)
        {
            _curMotor = VehicleManager.instance.LoadPreviewModel(vehicleCfg, rotation);
        }
    }

    /// <summary>
    /// 使用摩托车
    /// </summary>
    [ComBind]
    public void OnUse()
    {
        //解锁摩托车不应该立刻使用需要点击 使用摩托车按钮 ， 才走以下流程
        if(PlayerData.instance.curUseVehicle != _curId)
        {
            // Only flags the main panel when the selection actually changes.
            MainPanel.instance.changebike = true;
            PlayerData.instance.curUseVehicle = _curId;
        }
    }
    /// <summary>
    /// 升级摩托车
    /// </summary>
    /// <param name="attr"></param>
    /// <returns></returns>
    VehicleLevelUpInfo GetLevelUpInfo(VehicleAttr attr)
    {
        // Needs _curVehicle, which Refresh only sets for an owned vehicle, and returns the config
        // for the attribute's next level.
        int level = (int)_curVehicle.attrLevel[(int)attr];
        return VehicleManager.instance.GetLevelUpInfo(_curVehicleCfg.id, level + 1);
    }
    [ComBind]
    public void OnLevelUp(int attrIndex)
    {
        // A null result means no next-level entry exists, so nothing is charged or changed.
        VehicleLevelUpInfo info = GetLevelUpInfo((VehicleAttr)attrIndex);
        if (info == null)
        {
            return;
        }
        //是否引导升级/// 非玩家主动升级
        if (PlayerData.instance.guideToUpAttribute || PlayerData.instance.newBieBuyMotor)
        {
            // Guided upgrades ignore the configured cost and charge the guide price, then clear
            // both guide flags and the overlay.
            PlayLevelUPSound();
            PlayLeveUpEffect();
            guideUpAttribute.SetActive(false);
            if (PlayerData.instance.gold >= guidePrice)
            {
                PlayerData.instance.gold -= guidePrice;
            }
            else
            {
                PlayerData.instance.gold -= (int)(PlayerData.instance.gold * 0.8f);
            }
            PlayerData.instance.haveUpBikeAttribute = true;
            PlayerData.instance.guideToUpAttribute = false;
            _deform.enabled = false;
            ignoreEventBg.SetActive(false);

            if (PlayerData.instance.newBieBuyMotor)
            {
                PlayerData.instance.newBieBuyMotor = false;
            }
            else
            {
                
                Dictionary<string, string> eventParams = new Dictionary<string, string>();
                eventParams["MotorId"] = _curVehicle.cfg.id + "";
                eventParams["UPType"] = "SystemGuide";
                eventParams["CurLevel"] = PlayerData.instance.GetLastUnlockLevel() + "";
            }
        }
        else
        {
            //如果玩家的钱不足了， 弹出购买金币提示框
            if (info.consumeGold[attrIndex] > PlayerData.instance.gold)
            {
                // Short of gold, the gold window is offered for the difference and the level stays
                // unchanged.
                int needGold = info.consumeGold[attrIndex] - PlayerData.instance.gold;
                BuyGold(needGold,false);
                return;
            }
            else
            {
                PlayLevelUPSound();
                PlayLeveUpEffect();
                PlayerData.instance.haveUpBikeAttribute = true;
                PlayerData.instance.gold -= info.consumeGold[attrIndex];
                //升级完成摩托车 刷新UI
                //升级面板刷新的时候更新的摩托车名称和生命还有价格, 所以要判断解锁不同的摩托车
                if (attrIndex == 0)
                {
                    // Attribute 0 sets the main panel's changebike flag.
                    MainPanel.instance.changebike = true;
                }

                //玩家主动升级摩托车
                Dictionary<string, string> eventParams = new Dictionary<string, string>();
                eventParams["MotorId"] = _curVehicle.cfg.id + "";
                eventParams["UPType"] = "Player";
                eventParams["CurLevel"] = PlayerData.instance.GetLastUnlockLevel() + "";
            }
        }

        // Levels rise one step at a time; the stored value is recomputed from the new level rather
        // than increased.
        ++_curVehicle.attrLevel[attrIndex];
        // Linear between the start and max values: start 10, max 50 and max level 8 give 10 +
        // 40*2/8 = 20 at level 2 and 50 at level 8.
        _curVehicle.attr[attrIndex] = _curVehicleCfg.startAttr[attrIndex] + (_curVehicleCfg.maxAttr[attrIndex] - _curVehicleCfg.startAttr[attrIndex]) * (int)_curVehicle.attrLevel[attrIndex] / _curVehicleCfg.maxLevelAttr[attrIndex];
        PlayerData.instance.Save();

        // The bar is drawn with its last argument true here, while Refresh below redraws the bars
        // and upgrade costs with false.
        VehicleInfo boughtVehicle = PlayerData.instance.GetBoughtVehicle(_curId);
        attrBars[attrIndex].Show((int)boughtVehicle.attrLevel[attrIndex], _curVehicleCfg.startAttr[attrIndex], _curVehicleCfg.maxAttr[attrIndex], _curVehicleCfg.maxLevelAttr[attrIndex], attrIndex, true);

        Refresh(_curId);
    }

    GameObject levelUpeffect;
    /// <summary>
    /// Only one level-up effect exists at a time: the previous one is destroyed before a new one is
    /// spawned.
    /// </summary>
    public void PlayLeveUpEffect()
    {
        Destroy(levelUpeffect);
        // The effect is taken from the pool and detached from its parent, and the coroutine
        // destroys it five seconds later.
        levelUpeffect = TSingleton<PrefabPoolManager>.Singleton.SpawnObject("levelUPeffectParent", PREFAB_TYPE.EFFECT);
        levelUpeffect.transform.SetParent(null);
        StartCoroutine(DestroyLevelupeffect(levelUpeffect));
    }

    /// <summary>
    /// The coroutine runs on this component, so it stops if the panel is disabled or destroyed
    /// before the five seconds pass.
    /// </summary>
    IEnumerator DestroyLevelupeffect(GameObject effect)
    {
        yield return new WaitForSeconds(5f);
        Destroy(effect);
    }

    [ComBind]
    public void OpenFreeGolds()
    {
        // Uses AndroidJavaClass, so this button only works in an Android player.
        AndroidJavaClass androidJava = new AndroidJavaClass("com.privivia.ads.RewardActivity");
        // 调用Java文件中的 static 修饰的方法
        androidJava.CallStatic("RewardAdShow", "FreeCoins");
        TSingleton<UIManagerT>.Singleton.ShowWindow("FreeCoinsWindowPanel", new Object[0]).GetGameObject().GetComponent<UICommonWnd>().Show("", () =>
        {
            //先显示视频
            if (AdManager.instance.curAd.HasVideo(AlneNorAd.PAGE_MAIN) && !PlayerData.instance.noAds)
            {
                // A rewarded video plays when one is available and ads are enabled; otherwise the
                // common window shows text 57.
                AdManager.instance.PlayVideo(AdManager.ADDMONEY_TYPE, (int code) =>
                {

                });
            }
            else
            {
                TSingleton<UIManagerT>.Singleton.ShowWindow("CommonWindowPanel", new Object[0]).GetGameObject().GetComponent<UICommonWnd>().Show(57, () =>
                {

                });
            }
        });

    }

    [ComBind]
    public void GuideChangeGaragePanelType()
    {
        // During the new-player flow this advances from the view-switch prompt to the upgrade
        // prompt, using the same price rule as Start.
        if (PlayerData.instance.newBieBuyMotor)
        {
            guideChangeGarageType.SetActive(false);
            guideUpAttribute.SetActive(true);
            if (PlayerData.instance.gold >= guidePrice)
            {
                txtGuidePrice.text = "" + guidePrice;
            }
            else
            {
                txtGuidePrice.text = "" + (int)(PlayerData.instance.gold * 0.8f);
            }
        }
        ChangeGaragePanelType(0);
    }

    /// <summary>
    /// type is cast to GaragePanelType and also used as the index of the highlight object, so both
    /// must use the same order.
    /// </summary>
    public void ChangeGaragePanelType(int type = 0)
    {
        garagePanelType = (GaragePanelType)type;
        SetHighLight(type);

        // The attribute view shows the level-up panel only for an owned vehicle.
        if (garagePanelType == GaragePanelType.Attribute)
        {
            VehicleInfo info = PlayerData.instance.GetBoughtVehicle(_curId);
            bikePanel.SetActive(false);
            if (info != null)
            {
                levelUpPanel.SetActive(true);
            }
            else
            {
                levelUpPanel.SetActive(false);
            }
        }
        if (garagePanelType == GaragePanelType.Bike)
        {
            levelUpPanel.SetActive(false);
            bikePanel.SetActive(true);
            GarageInfos.instance.RefreshGarageInfos();

            // Ids below 4 scroll fully left and ids above count-3 fully right; with 10 vehicles,
            // id 5 targets carPositions[5] = 0.4.
            if (_curId < 4)
            {
                _lerp_target = 0;
            }
            else if (_curId > VehicleManager.instance._vehicleInfos.Count - 3)
            {
                _lerp_target = 1.0f;
            }
            else
            {
                _lerp_target = carPositions[_curId];
            }
            _lerp = true;
        }
        else if (garagePanelType == GaragePanelType.Glove)
        {
            levelUpPanel.SetActive(false);
            bikePanel.SetActive(true);
            GarageInfos.instance.RefreshGarageInfos();
        }
    }


    /// <summary>
    /// Turns on only the highlight at idx; an idx outside the array turns them all off.
    /// </summary>
    public void SetHighLight(int idx)
    {
        for (int i = 0; i < typeHighLight.Length; ++i)
        {
            typeHighLight[i].SetActive(i == idx);
        }
    }

    /// <summary>
    /// Every sound here plays only while sound is enabled in GameStateManager.
    /// </summary>
    public void PlayUnLockSound()
    {
        if (GameStateManager.enableSound)
        {
            unlockSound.GetComponent<AudioSource>().Play();
        }
    }

    public void PlayClickSound()
    {
        if (GameStateManager.enableSound)
        {
            clickSound.Play();
        }
    }

    public void PlayLevelUPSound()
    {
        if (GameStateManager.enableSound)
        {
            leveupSound.Play();
        }
    }

    /// <summary>
    /// Leaves the garage with the model of the vehicle in use, replacing whichever vehicle was
    /// being previewed.
    /// </summary>
    public void BackToMain()
    {
        GetComponent<AnimationTools>().Trigger("Hide");
        LoadMotor(PlayerData.instance.curVehicle.cfg);
    }

}
