/*
 * Runs in-app purchases on Android and turns their results into game rewards and UI. A purchase
 * starts at InPurchasing or OnBuyItem, which keep the product ID in _buyItmeId. If billing is not
 * connected yet, they also keep the product name for OnBillingConnected. A successful purchase is
 * consumed first, and only a successful consume reaches InPurchasCallBack. That method grants
 * gold, diamonds, vehicles and flags, then opens result windows. The Get…IapInfo methods pick
 * which offer to show from the loaded IapInfo list and from PlayerData flags such as
 * canBuyGold11/12 and canBuyDiamond14/15, which successful purchases turn off.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ClientCore;

public class IapManager : MonoBehaviour
{
    /// <summary>
    /// IapInfo IDs that InPurchasCallBack treats specially. They match the switch cases in
    /// GetProductNameWithID: 21 starter, 22 double, 23 feature, 24 life, 35 and 40 in the moto
    /// range.
    /// </summary>
    public const int noviceID = 21;
    public const int doubleCoinID = 22;
    public const int addKeyID = 23;
    public const int addLifeId = 24;
    public const int carIDFive = 35;
    public const int carIDten = 40;
    /// <summary>
    /// GetPromotionIapInfo treats a player as short when gold is below LowGold or diamond is below
    /// Lowdiamond. NeedGold and NeedDiamond also reuse Lowdiamond (10) as a player-level threshold.
    /// </summary>
    public const int LowGold = 10000;
    public const int Lowdiamond = 10;
    /// <summary>
    /// Set only by the first instance to run Awake and never cleared, so later instances do not
    /// replace it.
    /// </summary>
    private static IapManager _instance;
    public static IapManager instance
    {
        get { return _instance; }
    }
    /// <summary>
    /// Replaced in Awake with the Cfg/Iap XML contents. GetIapInfoWithNeedGold and
    /// GetIapInfoWithNeedDiamond read it by position (0–4 and 5–9), so the order of the config
    /// entries matters there.
    /// </summary>
    public List<IapInfo> _iapInfoList = new List<IapInfo>();
    public List<IapInfo> iapInfoList
    {
        get
        {
            return _iapInfoList;
        }

        set
        {
            _iapInfoList = value;
        }
    }

    void Awake()
    {
        // Only the first instance registers itself and loads the config; a second instance keeps
        // its own inspector-set list.
        if (_instance == null)
        {
            _instance = this;
            _iapInfoList = Utils.LoadXML<IapInfo>("Cfg/Iap");
        }
    }

    /// <summary>
    /// True while a recovery (product-detail retrieval followed by consume) is in flight, so
    /// RecovePurchase starts at most one at a time.
    /// </summary>
    bool _recoving;

    void Start()
    {
        // Wires the billing events into the chain OnBillingConnected → Purchase → ProductPurchased
        // → Consume → ProductConsumed → InPurchasCallBack.
        AndroidInAppPurchaseManager.ActionProductPurchased += AndroidInAppPurchaseManager_ActionProductPurchased;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
        AndroidInAppPurchaseManager.ActionProductConsumed += AndroidInAppPurchaseManager_ActionProductConsumed;

        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += AndroidInAppPurchaseManager_ActionRetrieveProducsFinished;
    }

    /// <summary>
    /// Second half of RecovePurchase: once product details arrive, it clears the guard and consumes
    /// the remembered SKU. A successful consume then reaches InPurchasCallBack through the consumed
    /// handler.
    /// </summary>
    void AndroidInAppPurchaseManager_ActionRetrieveProducsFinished(BillingResult obj)
    {
        _recoving = false;
        Debug.Log("Retrieve!");
        if (!string.IsNullOrEmpty(_curRecoveSKU))
        {
            Debug.Log("Retrieve SKU:" + _curRecoveSKU);
            AndroidInAppPurchaseManager.Client.Consume(_curRecoveSKU);
        }
    }

    /// <summary>
    /// A successful purchase is consumed rather than rewarded directly, so the reward is granted
    /// only after consumption succeeds.
    /// </summary>
    void AndroidInAppPurchaseManager_ActionProductPurchased(BillingResult result)
    {
        if (result.IsSuccess)
        {
            _recoving = false;
            OnProcessingPurchasedProduct(result.Purchase);
        }
        else if (result.Response == 7)
        {
            // Response code 7 is not treated as failure: the SKU goes through RecovePurchase,
            // which retrieves details and then consumes it, so the pending _buyItmeId can still be
            // rewarded.
            RecovePurchase(result.Purchase.SKU);
            Debug.Log("couseme sku:" + result.Purchase.SKU);
        }
        else
        {
            // Any other failed response clears the recovery guard and runs the failure branch of
            // InPurchasCallBack for the pending item ID.
            _recoving = false;
            instance.InPurchasCallBack(_buyItmeId, true);
        }
        Debug.Log("Purchased Response: " + result.Response + " " + result.Message);
    }

    /// <summary>
    /// ID of the item currently being bought. It is set by OnBuyItem, read by the purchase and
    /// consume handlers, and reset to 0 only on a successful reward.
    /// </summary>
    int _buyItmeId;
    string _curRecoveSKU = string.Empty;
    /// <summary>
    /// Remembers the SKU before requesting product details, because the retrieve-finished handler
    /// consumes _curRecoveSKU. A second call while _recoving is true is ignored, even for a
    /// different SKU.
    /// </summary>
    void RecovePurchase(string sku)
    {
        if (_recoving)
            return;

        _recoving = true;
        _curRecoveSKU = sku;
        AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
    }

    void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
        AndroidInAppPurchaseManager.Client.Consume(purchase.SKU);
    }

    /// <summary>
    /// On connection it runs the purchase that OnBuyItem deferred, identified by the non-empty
    /// _buyItemName. On failure it only logs, so the pending item stays recorded without a
    /// purchase.
    /// </summary>
    void OnBillingConnected(BillingResult obj)
    {
        if (obj.IsSuccess)
        {
            Debug.Log("Connected");
            if (!string.IsNullOrEmpty(_buyItemName))
            {
                AndroidInAppPurchaseManager.Client.Purchase(_buyItemName);
            }
        }
        else
        {
            Debug.Log("Connection failed");
        }
    }

    /// <summary>
    /// Only a successful consume rewards the player. A failed consume logs and calls nothing else,
    /// so neither failure UI nor reward runs.
    /// </summary>
    void AndroidInAppPurchaseManager_ActionProductConsumed(BillingResult result)
    {
        if (result.IsSuccess)
        {
            InPurchasCallBack(_buyItmeId);
        }
        else
        {
            string message = "Product Purchase Failed" + result.Response + " " + result.Message;

            Debug.Log(message);

        }
    }

    /// <summary>
    /// Linear search by id. Returns null when no entry matches, which callers such as
    /// InPurchasCallBack do not check.
    /// </summary>
    public IapInfo GetIapInfoFromID(int ipaID)
    {
        for (int i = 0; i < _iapInfoList.Count; i++)
        {
            if (_iapInfoList[i].id == ipaID)
            {
                return _iapInfoList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first of entries 0–4 whose gold covers needgold, otherwise entry 4. For example,
    /// if those entries hold 1000, 5000, 20000… gold and needgold is 3000, entry 1 is returned. The
    /// list needs at least five entries or indexing throws.
    /// </summary>
    public IapInfo GetIapInfoWithNeedGold(int needgold)
    {
        for (int i = 0; i <= 4; i++)
        {
            var tmpInfo = _iapInfoList[i];
            if (needgold <= tmpInfo.gold)
            {
                Debug.Log("钱够");
                // On a match, a static method on an Android Java helper class is called before
                // returning.
                AndroidJavaObject utility = new AndroidJavaObject("com.garrara.caichedazz.nearme.gamecenter.MyUtils");
                utility.CallStatic("shipingduihuak");
                return tmpInfo;
            }
            else
            {
                Debug.Log("钱不够");
            }
        }

        return _iapInfoList[4];
    }

    /// <summary>
    /// Same scan as the gold version over entries 5–9 by diamond, falling back to entry 9. The list
    /// needs at least ten entries.
    /// </summary>
    public IapInfo GetIapInfoWithNeedDiamond(int needdiamond)
    {
        for (int i = 5; i <= 9; i++)
        {
            var tmpInfo = _iapInfoList[i];
            if (needdiamond <= tmpInfo.diamond)
            {
                return tmpInfo;
            }
        }

        return _iapInfoList[9];
    }

    /// <summary>
    /// Picks the sale-coin offer (11, 12 or 13) from player level and which cheaper offers are
    /// still available. For example, level 5 with canBuyGold11 true gives 11. Level 12 with
    /// canBuyGold12 true gives 12 even if 11 is still open. Level 20 or above always gives 13.
    /// </summary>
    IapInfo NeedGold(int level)
    {
        if (level >= 20)
        {
            return GetIapInfoFromID(13);
        }

        // Lowdiamond (10) acts here as a level cutoff: from level 10 the 12 offer is preferred
        // over 11.
        if (level >= Lowdiamond && PlayerData.instance.canBuyGold12)
        {
            return GetIapInfoFromID(12);
        }

        if (PlayerData.instance.canBuyGold11)
        {
            return GetIapInfoFromID(11);
        }

        if (PlayerData.instance.canBuyGold12)
        {
            return GetIapInfoFromID(12);
        }

        return GetIapInfoFromID(13);
    }

    /// <summary>
    /// Mirror of NeedGold for the sale-cash offers 14, 15 and 16, using canBuyDiamond14/15 and the
    /// same level cutoffs of 10 and 20.
    /// </summary>
    IapInfo NeedDiamond(int level)
    {
        if (level >= 20)
        {
            return GetIapInfoFromID(16);
        }

        if (level >= Lowdiamond && PlayerData.instance.canBuyDiamond15)
        {
            return GetIapInfoFromID(15);
        }

        if (PlayerData.instance.canBuyDiamond14)
        {
            return GetIapInfoFromID(14);
        }

        if (PlayerData.instance.canBuyDiamond15)
        {
            return GetIapInfoFromID(15);
        }
        return GetIapInfoFromID(16);
    }

    /// <summary>
    /// Works out how much gold the player lacks for the next upgrade and maps that shortfall to a
    /// coin pack (17–20). The shortfall stays 0 when the player can already afford it, which gives
    /// pack 17.
    /// </summary>
    public IapInfo GetGoldPackageIapInfo()
    {
        var tmpBestBikeOfBought = VehicleManager.instance.GetBestBikeOfBoughtID();
        VehicleCfgInfo nextBikeInfo = VehicleManager.instance.GetVehicleInfo(tmpBestBikeOfBought);
        VehicleInfo nowBikeInfo = PlayerData.instance.GetBoughtVehicle(tmpBestBikeOfBought);
        LevelInfo nowLevel = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.curLevel);

        int needGold = 0;

        // When the best bought bike's ID equals the vehicle count, the target is that bike's next
        // level-up cost, from attribute level 0 plus one. If no such level-up exists, needGold
        // stays 0. Otherwise the target is the price of the bike with the next ID.
        if (tmpBestBikeOfBought == VehicleManager.instance._vehicleInfos.Count)
        {
            int tmpLevel = (int)nowBikeInfo.attrLevel[0];
            var levelUp = VehicleManager.instance.GetLevelUpInfo(tmpBestBikeOfBought, tmpLevel + 1);
            if (levelUp != null)
            {
                int tmpNeddGold = levelUp.consumeGold[0];
                if (PlayerData.instance.gold < levelUp.consumeGold[0])
                {
                    // Example: the level-up costs 150000 and the player has 30000 gold, so
                    // needGold is 120000, which GoldPackageNeedGold maps to ID 18.
                    needGold = levelUp.consumeGold[0] - PlayerData.instance.gold;
                }
            }
        }
        else
        {
            var tmpNextBikeInfo = VehicleManager.instance.GetVehicleInfo(tmpBestBikeOfBought + 1);
            if (PlayerData.instance.gold < tmpNextBikeInfo.gold)
            {
                needGold = tmpNextBikeInfo.gold - PlayerData.instance.gold;
            }
        }

        return GoldPackageNeedGold(needGold);
    }

    /// <summary>
    /// Bands are inclusive upper bounds: up to 112500 gives 17, up to 250000 gives 18, up to 600000
    /// gives 19, and anything above gives 20. Zero or a negative value lands in 17.
    /// </summary>
    IapInfo GoldPackageNeedGold(int needGold)
    {
        if (needGold <= 112500)
        {
            return GetIapInfoFromID(17);
        }
        else if (needGold <= 250000)
        {
            return GetIapInfoFromID(18);
        }
        else if (needGold <= 600000)
        {
            return GetIapInfoFromID(19);
        }
        else
        {
            return GetIapInfoFromID(20);
        }
    }

    /// <summary>
    /// Diamond offers take priority when diamonds are below 10, unless gold is also below 10000 and
    /// gold offers are still open. Without a diamond shortage, gold offers come first. It returns
    /// null once both canBuyGold and canBuyDiamond are false.
    /// </summary>
    public IapInfo GetPromotionIapInfo()
    {
        var tmpPlayerLevel = PlayerExpManager.instance.GetPlayerLever();
        if (PlayerData.instance.canBuyDiamond && (PlayerData.instance.diamond < Lowdiamond))
        {
            // Example: diamond 5 and gold 8000 with both offer kinds open gives NeedGold. With
            // gold 20000 it gives NeedDiamond instead.
            if (PlayerData.instance.canBuyGold && (PlayerData.instance.gold < LowGold))
            {
                return NeedGold(tmpPlayerLevel);
            }
            else
            {
                return NeedDiamond(tmpPlayerLevel);
            }
        }

        if (PlayerData.instance.canBuyGold)
        {
            return NeedGold(tmpPlayerLevel);
        }

        if (PlayerData.instance.canBuyDiamond)
        {
            return NeedDiamond(tmpPlayerLevel);
        }

        return null;
    }

    /// <summary>
    /// Chooses the special package from lifetime spend, with inclusive bounds. totalConsume 0 gives
    /// 25, 7.5 gives 26, 12 gives 27. totalConsume grows by info.price on each successful purchase.
    /// </summary>
    public IapInfo GetSpecailIapInfo()
    {
        if (PlayerData.instance.totalConsume <= 4.99)
        {
            return GetIapInfoFromID(25);
        }
        else if (PlayerData.instance.totalConsume <= 9.99)
        {
            return GetIapInfoFromID(26);
        }
        else
        {
            return GetIapInfoFromID(27);
        }
    }

    public IapInfo GetChristmasIapInfo()
    {
        return GetIapInfoFromID(28);
    }

    /// <summary>
    /// Builds an event dictionary and bumps one PlayerData counter for the package. A "Close"
    /// action uses the player-close counter whatever the type. Otherwise a type of "System" uses
    /// the system-open counter, and anything else uses the player-open counter.
    /// </summary>
    public void GAPackage(int packageId, string openOrclose, string type)
    {
        Dictionary<string, string> eventData = new Dictionary<string, string>();
        eventData.Add("PackageID", packageId + "");
        eventData.Add("OpenORClose", openOrclose);
        eventData.Add("Type", type);
        int count = openOrclose == "Close" ? PlayerData.instance.ADDPlayerClosePackageCountWithID(packageId) : type == "System" ? PlayerData.instance.ADDSystemOpenPackageCountWithID(packageId) : PlayerData.instance.ADDPlayerOpenPackageCountWithID(packageId);
        eventData.Add("Count", count + "");
    }

    /// <summary>
    /// Entry point from offer UIs: turns the config ID into a store product name and starts the
    /// purchase. An ID missing from GetProductNameWithID yields an empty name.
    /// </summary>
    public void InPurchasing(IapInfo info)
    {
        Debug.Log("InPurchasing,buy:" + info);
        OnBuyItem(GetProductNameWithID(info.id), info.id);
    }

    /// <summary>
    /// When not connected, it starts Connect and stores both name and ID so OnBillingConnected can
    /// issue the purchase. When connected, it clears the stored name so a later connection does not
    /// buy again, and purchases at once.
    /// </summary>
    public void OnBuyItem(string itemName, int itemId)
    {
        Debug.Log("buy:" + itemName);
        if (!AndroidInAppPurchaseManager.Client.IsConnected)
        {
            Debug.Log("不够钱");
            AndroidInAppPurchaseManager.Client.Connect();
            _buyItemName = itemName;
            _buyItmeId = itemId;
            // Calls a static method on an Android Java helper class after requesting the
            // connection.
            AndroidJavaObject utility = new AndroidJavaObject("com.garrara.caichedazz.nearme.gamecenter.MyUtils");
            utility.CallStatic("shipingduihuak2");
        }
        else
        {
            Debug.Log("够钱");
            _buyItemName = string.Empty;
            AndroidInAppPurchaseManager.Client.Purchase(itemName);
            _buyItmeId = itemId;
        }

    }
    string _buyItemName = string.Empty;

    /// <summary>
    /// Maps IapInfo IDs to store product IDs. IDs without a case return an empty string.
    /// </summary>
    public string GetProductNameWithID(int id)
    {
        string productName = string.Empty;
        switch (id)
        {
            case 1:
                productName = "com.racing.motorcycle.rider.coin199";
                break;
            case 2:
                productName = "com.racing.motorcycle.rider.coin499";
                break;
            case 3:
                productName = "com.racing.motorcycle.rider.coin1999";
                break;
            case 4:
                productName = "com.racing.motorcycle.rider.coin4999";
                break;
            case 5:
                productName = "com.racing.motorcycle.rider.coin9999";
                break;
            case 6:
                productName = "com.racing.motorcycle.rider.cash199";
                break;
            case 7:
                productName = "com.racing.motorcycle.rider.cash499";
                break;
            case 8:
                productName = "com.racing.motorcycle.rider.cash1999";
                break;
            case 9:
                productName = "com.racing.motorcycle.rider.cash4999";
                break;
            case 10:
                productName = "com.racing.motorcycle.rider.cash9999";
                break;
            case 11:
                productName = "com.racing.motorcycle.rider.salecoin099";
                break;
            case 12:
                productName = "com.racing.motorcycle.rider.salecoin299";
                break;
            case 13:
                productName = "com.racing.motorcycle.rider.salecoin799";
                break;
            case 14:
                productName = "com.racing.motorcycle.rider.salecash099";
                break;
            case 15:
                productName = "com.racing.motorcycle.rider.salecash299";
                break;
            case 16:
                productName = "com.racing.motorcycle.rider.salecash799";
                break;
            case 17:
                productName = "com.racing.motorcycle.rider.coinpack1";
                break;
            case 18:
                productName = "com.racing.motorcycle.rider.coinpack2";
                break;
            case 19:
                productName = "com.racing.motorcycle.rider.coinpack3";
                break;
            case 20:
                productName = "com.racing.motorcycle.rider.coinpack4";
                break;
            case 21:
                productName = "com.racing.motorcycle.rider.starter699";
                break;
            case 22:
                productName = "com.racing.motorcycle.rider.double499";
                break;
            case 23:
                productName = "com.racing.motorcycle.rider.feature199";
                break;
            case 24:
                productName = "com.racing.motorcycle.rider.life999";
                break;
            case 25:
                productName = "com.racing.motorcycle.rider.package499";
                break;
            case 26:
                productName = "com.racing.motorcycle.rider.package999";
                break;
            case 27:
                productName = "com.racing.motorcycle.rider.package1499";
                break;
            case 28:
                productName = "g7_spba1701077.christmas.099";
                break;
            case 31:
                productName = "com.racing.motorcycle.rider.moto1";
                break;
            case 32:
                productName = "com.racing.motorcycle.rider.moto2";
                break;
            case 33:
                productName = "com.racing.motorcycle.rider.moto3";
                break;
            case 34:
                productName = "com.racing.motorcycle.rider.moto4";
                break;
            case 35:
                productName = "com.racing.motorcycle.rider.moto5";
                break;
            case 36:
                productName = "com.racing.motorcycle.rider.moto6";
                break;
            case 37:
                productName = "com.racing.motorcycle.rider.moto7";
                break;
            case 38:
                productName = "com.racing.motorcycle.rider.moto8";
                break;
            case 39:
                productName = "com.racing.motorcycle.rider.moto9";
                break;
            case 40:
                productName = "com.racing.motorcycle.rider.moto10";
                break;
            case 41:
                productName = "com.racing.motorcycle.rider.moto11";
                break;
        }

        return productName;

    }
    /// <summary>
    /// Single place where purchase outcomes reach game state. payFailed true undoes pending
    /// purchase contexts and shows the failure window. Otherwise the reward is credited and every
    /// pending context flag set by the UI before the purchase is settled. The ID must exist in the
    /// config on success, because info is dereferenced without a null check.
    /// </summary>
    public void InPurchasCallBack(int infoID, bool payFailed = false)
    {
        if (payFailed)
        {
            if (PlayerData.instance.isRecommontBuy)
            {
                UIManagerT.Singleton.ShowWindow("RecommenIapPanel").GetGameObject().GetComponent<IapRecommend>().OnSetActiveFalse();
                PlayerData.instance.isRecommontBuy = false;
            }

            if (PlayerData.instance.isGoldPackageBuy)
            {
                UIManagerT.Singleton.ShowWindow("GoldPackagePanel");
                PlayerData.instance.isGoldPackageBuy = false;
            }

            // Clears every pending "buy after IAP" context so a later unrelated purchase does not
            // finish an abandoned action.
            PlayerData.instance.garageBuyGloveKey = false;
            PlayerData.instance.garageIapGetKey = false;
            PlayerData.instance.lvModelIapGetkey = false;
            PlayerData.instance.muiltplayerGetkey = false;
            PlayerData.instance.hudIsBuyingDiamond = false;
            PlayerData.instance.skipBuyingDiamond = false;
            // Reopens the IAP window only when it is already active and the failed ID is not a
            // special package (25–27), the novice pack or the holiday pack (28).
            if (infoID != 25 && infoID != 26 && infoID != 27 && infoID != noviceID && infoID != 28 && UIManagerT.Singleton.GetWindowActive("IapWindowPanel"))
            {
                UIManagerT.Singleton.ShowWindow("IapWindowPanel");
            }

            if (PlayerData.instance.BuyFreeBike)
            {
                UIManagerT.Singleton.ShowWindow("TryBikeFreeWindowPanel").GetGameObject().GetComponent<UITryBikeFreeWnd>().OnActiveFalse();
            }
            // The callback runs when the failure window is dismissed. In the free-bike flow it
            // reopens the try-bike window in Buy state. Otherwise it counts the cancellation, and
            // on the first one it flags the special package. If firstShowSpecialIapKey is set, it
            // also opens that package with a one-day timer.
            UIManagerT.Singleton.ShowWindow("PayBackWindowPanel").GetGameObject().GetComponent<UICommonWnd>().ShowPayBack(false, () =>
            {
                if (PlayerData.instance.BuyFreeBike)
                {
                    PlayerData.instance.BuyFreeBike = false;
                    VehicleCfgInfo tmpInfo = VehicleManager.instance.GetFreeVehicleInfo();
                    UIManagerT.Singleton.ShowWindow("TryBikeFreeWindowPanel").GetGameObject().GetComponent<UITryBikeFreeWnd>().ShowCar(Language.instance.GetText(96), Language.instance.GetText(99), Language.instance.GetText(101), tmpInfo.id, TryFreeBkeState.Buy);
                }
                else
                {
                    PlayerData.instance.totalCancelPayKey++;
                    if (PlayerData.instance.totalCancelPayKey == 1)
                    {
                        if (PlayerData.instance.firstShowSpecialIapKey)
                        {
                            PlayerData.instance.haveSpecailPackage = true;
                            PlayerData.instance.showSpecialIapIcon = true;
                            PlayerData.instance.totalCancelPayKey = 3;
                            PlayerData.instance.totalCancelPayKey = 1;
                            PlayerData.instance.specailPackageTime = DateTime.Now.AddDays(1);
                            UIManagerT.Singleton.ShowWindow("SpecialIapPanel");
                        }

                        PlayerData.instance.showSpecailPackage = true;
                    }
                }
            });

            Dictionary<string, string> eventDatas = new Dictionary<string, string>();
            eventDatas.Add("Result", "Failed");
            eventDatas.Add("IapID", infoID + "");
            eventDatas.Add("Count", PlayerData.instance.ADDPayFailedCountWithIapID(infoID) + "");
        }
        else
        {
            // Cleared first so handlers firing later do not reuse this ID.
            _buyItmeId = 0;
            var info = GetIapInfoFromID(infoID);
            Umeng.GA.Pay(info.price, Umeng.GA.PaySource.AppStore, infoID + "", 1, info.diamond + info.gold);
            Dictionary<string, string> eventDatas = new Dictionary<string, string>();
            eventDatas.Add("Result", "Success");
            eventDatas.Add("IapID", infoID + "");
            eventDatas.Add("Count", PlayerData.instance.ADDPaySuccessCountWithIapID(infoID) + "");
            // Currency is credited before the pending-context checks below, so a purchase made to
            // cover a shortfall can pay for the item in the same call.
            PlayerData.instance.gold += info.gold;
            PlayerData.instance.diamond += info.diamond;
            PlayerData.instance.totalGold += info.gold;
            PlayerData.instance.totalDiamond += info.diamond;
            PlayerData.instance.totalConsume += info.price;

            // Finishes a glove purchase that triggered the IAP. An owned glove is just equipped.
            // Otherwise it is bought only if the new balance covers the price, and that price is
            // then deducted.
            if (PlayerData.instance.garageBuyGloveKey)
            {
                GloveCfgInfo tmpInfo = GloveManager.instance.GetGloveInfo(PlayerData.instance.garageBuyGloveId);
                if (tmpInfo != null)
                {
                    if (PlayerData.instance.GetBoughtGlove(PlayerData.instance.garageBuyGloveId) != null)
                    {
                        PlayerData.instance.curUseGlove = PlayerData.instance.garageBuyGloveId;
                        GarageInfos.instance.RefreshGarageInfos();
                    }
                    else
                    {
                        if (PlayerData.instance.gold >= tmpInfo.price)
                        {
                            GaragePanel.instance.PlayUnLockSound();
                            Umeng.GA.Buy(tmpInfo.name, 1, tmpInfo.price);
                            PlayerData.instance.BuyGlove(tmpInfo);
                            PlayerData.instance.curUseGlove = tmpInfo.id;
                            GarageInfos.instance.RefreshGarageInfos();
                            PlayerData.instance.gold -= tmpInfo.price;
                            PlayerData.instance.Save();
                        }
                    }
                }

                PlayerData.instance.garageBuyGloveKey = false;
            }
            if (PlayerData.instance.garageIapGetKey)
            {
                // Finishes the garage vehicle purchase if gold now suffices. The flag is cleared
                // whether or not the purchase happened.
                VehicleCfgInfo tmpInfo = VehicleManager.instance.GetVehicleInfo(GaragePanel.instance._curId);
                if (PlayerData.instance.gold >= tmpInfo.gold)
                {

                    Umeng.GA.Buy(tmpInfo.name, 1, tmpInfo.gold);
                    PlayerData.instance.Buy(tmpInfo);
                    GaragePanel.instance.Refresh(GaragePanel.instance._curId);
                    PlayerData.instance.gold -= tmpInfo.gold;

                    // A key is spent when the player is below the vehicle's level and has keys, or
                    // when this purchase was the key product. Example: buying addKeyID with 0 keys
                    // gives −1 here, then +1 in the addKeyID branch below, so it nets 0.
                    if ((PlayerExpManager.instance.GetPlayerLever() < tmpInfo.level && PlayerData.instance.unlockMotorKey > 0) || infoID == addKeyID)
                    {
                        PlayerData.instance.unlockMotorKey--;
                    }
                    PlayerData.instance.Save();
                }
                PlayerData.instance.garageIapGetKey = false;
            }

            if (PlayerData.instance.lvModelIapGetkey)
            {
                SpecialLevelModelInfo tmpInfo = ShowSpecailLevelModel.instance._unLockInfo;
                if (PlayerData.instance.gold >= tmpInfo.gold)
                {
                    PlayerData.instance.gold -= tmpInfo.gold;
                    if ((PlayerExpManager.instance.GetPlayerLever() < tmpInfo.level && PlayerData.instance.unlockMotorKey > 0) || infoID == addKeyID)
                    {
                        PlayerData.instance.unlockMotorKey--;
                    }

                    PlayerData.instance.UnlockSpecilMark(tmpInfo.mark);
                    ShowSpecailLevelModel.instance.IapCallRefresh();
                }
                PlayerData.instance.lvModelIapGetkey = false;
            }
            // Unlike the single-player model branch above, this one unlocks without a gold check
            // or deduction.
            if (PlayerData.instance.muiltplayerGetkey)
            {
                SpecialLevelModelInfo tmpInfo = MuiltPlayerLevelModel.instance._unLockModelInfo;
                if ((PlayerExpManager.instance.GetPlayerLever() < tmpInfo.level && PlayerData.instance.unlockMotorKey > 0) || infoID == addKeyID)
                {
                    PlayerData.instance.unlockMotorKey--;
                }

                PlayerData.instance.UnlockSpecilMark(tmpInfo.mark);
                MuiltPlayerLevelModel.instance.IapCallRefresh();
                PlayerData.instance.muiltplayerGetkey = false;
            }
            // noads is an int flag on the config entry; only the value 1 turns ads off.
            if (info.noads == 1)
            {
                PlayerData.instance.noAds = true;
            }
            // The novice pack and IDs 31 and up grant the vehicle in info.bikeid. The success
            // window then opens that bike's showcase on close.
            if (infoID == noviceID || infoID >= 31)
            {
                PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(info.bikeid));
                PlayerData.instance.Save();
                if (infoID == noviceID)
                {
                    PlayerData.instance.noviceIap = false;
                }

                if (PlayerData.instance.garageBuyNovicePacage)
                {
                    PlayerData.instance.curUseVehicle = info.bikeid;
                    GaragePanel.instance.Refresh(info.bikeid);
                    PlayerData.instance.garageBuyNovicePacage = false;
                }
                if (PlayerData.instance.BuyFreeBike)
                {
                    PlayerData.instance.curUseVehicle = info.bikeid;
                    PlayerData.instance.BuyFreeBike = false;
                    UIManagerT.Singleton.ShowWindow("TryBikeFreeWindowPanel").GetGameObject().GetComponent<UITryBikeFreeWnd>().OnActiveFalse();
                }
                // For vehicle grants, the success window's close callback shows the newly granted
                // bike.
                UIManagerT.Singleton.ShowWindow("PayBackWindowPanel").GetGameObject().GetComponent<UICommonWnd>().ShowPayBack(true, () =>
                {
                    UIManagerT.Singleton.ShowWindow("ShowBike").GetGameObject().GetComponent<UIShowBikeWnd>().ShowCar(info.bikeid, false);
                });


            }
            else
            {
                // For other products the close callback resumes what the player was doing: a HUD
                // diamond purchase or skipping a level. Those flags were set before the purchase
                // and are not cleared here.
                UIManagerT.Singleton.ShowWindow("PayBackWindowPanel").GetGameObject().GetComponent<UICommonWnd>().ShowPayBack(true, () =>
                {
                    if (PlayerData.instance.hudIsBuyingDiamond)
                    {
                        HUD.instance.BuyDiamond();
                    }
                    else if (PlayerData.instance.skipBuyingDiamond)
                    {
                        UIManager.instance.hud.settlement.SkipLevel();
                    }
                });
            }

            // Buying any special package hides it and schedules the next one. Range(0, 4) gives
            // 0–3, so the delay is 24, 36, 48 or 60 hours.
            if (infoID == 25 || infoID == 26 || infoID == 27)
            {
                PlayerData.instance.haveSpecailPackage = false;
                PlayerData.instance.showSpecailPackage = false;
                int tmpHour = (UnityEngine.Random.Range(0, 4) + 2) * 12;
                PlayerData.instance.specailPackageTime = DateTime.Now.AddHours(tmpHour);
            }
            else if (infoID == 28)
            {
                // The holiday pack marks this year's Christmas gift as taken.
                HolidayGiftManager.instance.TakeHoliDay(HolidayType.Christmas, DateTime.Now.Year);
            }
            else if (infoID == doubleCoinID)
            {
                PlayerData.instance.haveBuyDoubleCoin = true;
                IapInfos.instance.NoDoubleCoinIap();
            }
            else if (infoID == addKeyID)
            {
                // Runs after the pending-context branches above, which may already have spent a
                // key for this purchase.
                PlayerData.instance.unlockMotorKey += 1;
            }
            else if (infoID == addLifeId)
            {
                PlayerData.instance.addMotorLife += 1;
                if (UIController.controlState == UIControlState.Garage)
                {
                    GaragePanel.instance.RefreshMotorLife();
                }
            }

            else if (infoID >= 11 && infoID <= 16)
            {
                // Each sale tier closes itself and every cheaper tier. Buying 13 or 16 also turns
                // off the whole gold or diamond promotion, which ends GetPromotionIapInfo's gold
                // or diamond branch.
                if (infoID == 11)
                {
                    PlayerData.instance.canBuyGold11 = false;
                }
                else if (infoID == 12)
                {
                    PlayerData.instance.canBuyGold11 = false;
                    PlayerData.instance.canBuyGold12 = false;
                }
                else if (infoID == 13)
                {
                    PlayerData.instance.canBuyGold11 = false;
                    PlayerData.instance.canBuyGold12 = false;
                    PlayerData.instance.canBuyGold = false;
                }

                else if (infoID == 14)
                {
                    PlayerData.instance.canBuyDiamond14 = false;
                }
                else if (infoID == 15)
                {
                    PlayerData.instance.canBuyDiamond14 = false;
                    PlayerData.instance.canBuyDiamond15 = false;
                }
                else if (infoID == 16)
                {
                    PlayerData.instance.canBuyDiamond14 = false;
                    PlayerData.instance.canBuyDiamond15 = false;
                    PlayerData.instance.canBuyDiamond = false;
                }

                // When bought from the recommendation panel, that panel is closed. Otherwise the
                // promotion entry is removed.
                if (PlayerData.instance.isRecommontBuy)
                {
                    UIManagerT.Singleton.ShowWindow("RecommenIapPanel").GetGameObject().GetComponent<IapRecommend>().OnSetActiveFalse();
                    PlayerData.instance.isRecommontBuy = false;
                }
                else
                {
                    IapInfos.instance.NoPromotionIap();
                }

            }
            else if (infoID >= 17 && infoID <= 20)
            {
                // Only a purchase made from the gold package panel reopens it and puts the package
                // on a 24-hour cooldown. Coin packs bought elsewhere leave the package state
                // unchanged.
                if (PlayerData.instance.isGoldPackageBuy)
                {
                    UIManagerT.Singleton.ShowWindow("GoldPackagePanel");
                    PlayerData.instance.isGoldPackageBuy = false;
                    PlayerData.instance.goldPackageIap = false;
                    PlayerData.instance.showgoldPackage = false;

                    PlayerData.instance.goldPackageTime = DateTime.Now.AddHours(24);
                }
            }
        }
    }
}
