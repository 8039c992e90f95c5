// Purchases: the shop window, the offer windows and the purchase flow on the billing stand-in, from the
// buttons and MainPanel's start to PlayerData, PlayerPrefs and the windows shown.
using System;
using System.IO;
using ClientCore;
using UnityEngine;
using Xunit;

public class PurchaseTests : GameTest
{
    // The window prefab with its panel and the panel's parts.
    protected static T Window<T>(string name) where T : Component
    {
        // Fetches the named window prefab, then fills its panel component with widgets: true
        // before handing it back; Shown later finds these panels by the same name.
        T panel = WindowPrefab<T>(name);
        Fill(panel, widgets: true);
        return panel;
    }

    // The shop window prefab: the promotion (left), ten packs, double coin (right), key and life.
    protected static void ShopPrefab()
    {
        IapInfos shop = Window<IapInfos>("IapWindowPanel");
        // IapContent is made in the same pass as the other parts, so if it is already there the
        // whole part set exists; a second pass would add duplicate children, and transform.Find
        // and GameObject.Find would then hit whichever copy comes first.
        if (shop.transform.Find("IapContent") != null)
        {
            return;
        }
        GameObject mid = null;
        // Each part gets a RectTransform. MId_IapInfos gets no IapNode because it only holds the
        // ten packs, IapContent stays bare, and each of the other four parts carries a filled
        // IapNode that ShopNode reaches by name.
        foreach (string name in new[] { "Left_Iap", "MId_IapInfos", "Right_Iap", "motorkey_Iap", "motorlife_Iap", "IapContent" })
        {
            GameObject part = new GameObject(name);
            part.transform.SetParent(shop.transform);
            part.AddComponent<RectTransform>();
            if (name == "MId_IapInfos")
            {
                mid = part;
            }
            else if (name != "IapContent")
            {
                Fill(part.AddComponent<IapNode>(), widgets: true);
            }
        }
        // Packs are named Iap1 to Iap10 under the middle part; mid is set because the list above
        // always contains MId_IapInfos. The tests pick packs by these names, e.g. Iap3 shows "$
        // 19.99".
        for (int i = 1; i <= 10; i++)
        {
            GameObject node = new GameObject("Iap" + i);
            node.transform.SetParent(mid.transform);
            Fill(node.AddComponent<IapNode>(), widgets: true);
        }
    }

    protected static void OfferPrefabs()
    {
        Window<UICommonWnd>("PayBackWindowPanel");
        // The effect starts off so that the refused-purchase test can prove that showing the
        // special offer switches it on.
        Window<UISpeciaIapPanel>("SpecialIapPanel").effectObj.SetActive(false);
        Window<UINoviceIapPanel>("NoviceIapPanel");
        Window<IapRecommend>("RecommenIapPanel");
        Window<IapGoldPackage>("GoldPackagePanel");
        Window<UIChristmasPanel>("ChristmasPanel");
        Window<UIShowBikeWnd>("ShowBike");
        Window<UITryBikeFreeWnd>("TryBikeFreeWindowPanel");
    }

    // The garage scene with its window root and the purchase windows' prefabs.
    protected static void Garage()
    {
        StartGarage();
        WindowRoot();
        ShopPrefab();
        OfferPrefabs();
        UIController.controlState = UIControlState.Main;
    }

    // The menu's MainPanel as the StartGarage scene holds it, for a player past the tutorial's bike;
    // its Start runs on the next frame.
    protected static MainPanel MenuPanel()
    {
        PlayerData.instance.newBie = false;
        // Buying the tutorial bike and making it the current one gives MainPanel a player with an
        // owned bike in use, as after the tutorial.
        PlayerData.instance.Buy(VehicleManager.instance.GetNewBieVehicleInfo());
        PlayerData.instance.curUseVehicle = VehicleManager.instance.GetNewBieVehicleInfo().id;
        GameObject go = new GameObject("MainPanel");
        // The object is inactive while MainPanel is added, so Unity runs none of its Awake or
        // OnEnable until Fill has set its fields; activating it then starts the normal lifecycle.
        go.SetActive(false);
        MainPanel panel = go.AddComponent<MainPanel>();
        Fill(panel, widgets: true);
        go.SetActive(true);
        return panel;
    }

    protected static T Shown<T>(string name) where T : Component
    {
        WPanelInterface window = UIManagerT.Singleton.GetWindow(name);
        // The message appends EngineLoop.Errors, so a window that failed to open reports the
        // errors logged on the way.
        Assert.True(window != null && window.GetGameObject() != null && window.IActiveInHierarchy(), name + " is not shown\n" + string.Join("\n", EngineLoop.Errors));
        return window.GetGameObject().GetComponent<T>();
    }

    protected static IapNode ShopNode(string name)
    {
        // GameObject.Find returns only active objects, so this fails unless the shop window is
        // open and showing.
        return GameObject.Find(name).GetComponent<IapNode>();
    }

    [Fact]
    public void RefusedShopPurchaseShowsPayBackCountsTheFailureAndArmsTheSpecialOffer()
    {
        Garage();
        PlayerData data = PlayerData.instance;
        int gold = data.gold;

        // The disabled MainPanel still serves through MainPanel.instance, but because it is
        // disabled its Start never runs, so no start-time offer opens over the shop.
        new GameObject("Menu").AddComponent<MainPanel>().enabled = false;
        MainPanel.instance.OpenIapWnd();
        Run(0.1f);
        Assert.Equal("$ 19.99", ShopNode("Iap3").txtPrice.text);
        ShopNode("Iap3").buyBtn.onClick.Invoke();
        Run(0.2f);

        UICommonWnd payBack = Shown<UICommonWnd>("PayBackWindowPanel");
        Assert.True(payBack.txtPayFail.gameObject.activeSelf);
        Assert.False(payBack.txtPaySucss.gameObject.activeSelf);
        // The key is PAYFAIL followed by the item id, 3 for Iap3, and it counts the refusals of
        // that item. Gold stays unchanged after a refusal.
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerData.PAYFAIL + 3));
        Assert.Equal(gold, data.gold);

        // Confirming the pay-back window is the step that counts the cancel and opens the special
        // offer; before it, totalCancelPayKey is not asserted.
        payBack.OnDoSth();
        Run(0.5f);
        Assert.Equal(1, data.totalCancelPayKey);
        Assert.True(data.haveSpecailPackage);
        UISpeciaIapPanel special = Shown<UISpeciaIapPanel>("SpecialIapPanel");
        Assert.Equal("$ 4.99", special.txtPrice.text);
        // A day from now, as far as the saved time's precision goes.
        Assert.Matches("^2[34] : [0-5][0-9] : [0-5][0-9]$", special.txtTime.text);
        Assert.True(special.effectObj.activeSelf);
        Assert.False(data.firstShowSpecialIapKey);
        AssertNoErrors();
    }

    [Fact]
    public void PaidShopPurchaseAddsGoldWithItsTotalsAndSavesThem()
    {
        Garage();
        AndroidInAppPurchaseManager.Client = new PayingClient();
        PlayerData data = PlayerData.instance;
        int gold = data.gold;
        int totalGold = data.totalGold;

        new GameObject("Menu").AddComponent<MainPanel>().enabled = false;
        MainPanel.instance.OpenIapWnd();
        Run(0.1f);
        ShopNode("Iap1").buyBtn.onClick.Invoke();
        Run(0.2f);

        Assert.True(Shown<UICommonWnd>("PayBackWindowPanel").txtPaySucss.gameObject.activeSelf);
        // Iap1 costs $1.99 and adds 20000 gold. The gold, the lifetime total, the spend total, the
        // PAYSUCCESS count keyed by id 1, the saved GOLD_KEY and the open shop's gold text all
        // change together.
        Assert.Equal(gold + 20000, data.gold);
        Assert.Equal(totalGold + 20000, data.totalGold);
        Assert.Equal(1.99f, data.totalConsume, 3);
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerData.PAYSUCCESS + 1));
        Assert.Equal(gold + 20000, PlayerPrefs.GetInt(PlayerData.GOLD_KEY));
        Assert.Equal("" + (gold + 20000), Shown<IapInfos>("IapWindowPanel").txtGold.text);
        AssertNoErrors();
    }

    [Fact]
    public void MainPanelStartPopsTheNoviceOfferWhichBuysItsBikeAndClosesAsThePlayer()
    {
        Garage();
        AndroidInAppPurchaseManager.Client = new PayingClient();
        PlayerData data = PlayerData.instance;
        // Level 6 with showNovicePacke still set makes MainPanel's Start choose the novice offer;
        // opening it clears the flag.
        data.curLevel = 6;
        Assert.True(data.showNovicePacke);

        MenuPanel();
        Run(0.1f);
        UINoviceIapPanel novice = Shown<UINoviceIapPanel>("NoviceIapPanel");
        Assert.False(data.showNovicePacke);
        Assert.Equal("$ 6.99", novice.txtPrice.text);
        // One suffix, 21, keys the system-open count here and the close count later. No PAYFAIL
        // entry means the offer has not been refused.
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerData.SYSTEMOPENPACKAGE + 21));
        Assert.False(PlayerPrefs.HasKey(PlayerData.PAYFAIL + 21));

        novice.Buy();
        Run(0.2f);
        // A paid novice offer gives bike 5 and noAds and clears noviceIap. Confirming the pay-back
        // window then shows that bike in ShowBike.
        Assert.NotNull(data.GetBoughtVehicle(5));
        Assert.True(data.noAds);
        Assert.False(data.noviceIap);
        Shown<UICommonWnd>("PayBackWindowPanel").OnDoSth();
        Run(0.1f);
        Assert.Equal(VehicleManager.instance.GetVehicleInfo(5).name, Shown<UIShowBikeWnd>("ShowBike").txtBikeName.text);

        novice.OnClose();
        Run(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerData.PLAYERCLOSEPACKAGE + 21));
        Assert.False(UIManagerT.Singleton.GetWindowActive("NoviceIapPanel"));
        AssertNoErrors();
    }

    [Fact]
    public void GoldPackageOfferForAStuckPlayerIsChosenAtStartThenBoughtRetiredAndClosedWithoutCountingAFailure()
    {
        // The saved novice flag is zeroed before the garage is built; the recommended-offer test
        // does the same, and both expect an offer other than the novice one at start.
        PlayerPrefs.SetInt(PlayerData.NOVICE_IAP_KEY, 0);
        Garage();
        // Stuck: the last bike's speed under level 40's minimum, and gold short of its upgrade.
        PlayerData.instance.curLevel = 40;
        // The list's count is passed as the id, taking the last bike. At level 40 this leaves the
        // player below the level's speed and short of the upgrade's gold.
        PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(VehicleManager.instance._vehicleInfos.Count));
        MenuPanel();
        Run(0.1f);
        Assert.True(PlayerData.instance.goldPackageIap);
        // Saving before Restart makes goldPackageIap survive into the next start, which is the
        // start that shows the package.
        PlayerData.instance.Save();

        // The next start offers the package.
        Restart();
        Garage();
        AndroidInAppPurchaseManager.Client = new PayingClient();
        PlayerData data = PlayerData.instance;
        MenuPanel();
        Run(0.1f);
        IapGoldPackage offer = Shown<IapGoldPackage>("GoldPackagePanel");
        Assert.False(data.showgoldPackage);
        Assert.Equal("$ 2.99", offer.txtPrice.text);
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerData.SYSTEMOPENPACKAGE + 17));
        int gold = data.gold;

        offer.OnEnterIap();
        Run(0.2f);
        // The $2.99 package adds 112500 gold, clears both package flags and moves goldPackageTime
        // about a day ahead; the 23 to 25 hour range allows for the clock.
        Assert.Equal(gold + 112500, data.gold);
        Assert.False(data.goldPackageIap);
        Assert.False(data.isGoldPackageBuy);
        Assert.InRange((data.goldPackageTime - DateTime.UtcNow).TotalHours, 23, 25);

        offer.OnClose();
        Run(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerData.PLAYERCLOSEPACKAGE + 17));
        // Closing after a paid purchase records the close under 17 but no failure under the same
        // suffix.
        Assert.False(PlayerPrefs.HasKey(PlayerData.PAYFAIL + 17));
        Assert.False(UIManagerT.Singleton.GetWindowActive("GoldPackagePanel"));
        AssertNoErrors();
    }

    [Fact]
    public void RecommendedOfferAtStartIsBoughtAndItsPromotionRetired()
    {
        PlayerPrefs.SetInt(PlayerData.NOVICE_IAP_KEY, 0);
        Garage();
        AndroidInAppPurchaseManager.Client = new PayingClient();
        PlayerData data = PlayerData.instance;

        MenuPanel();
        Run(0.1f);
        IapRecommend offer = Shown<IapRecommend>("RecommenIapPanel");
        // The promotion is read before buying because buying moves it on: afterwards
        // GetPromotionIapInfo returns a different object. goldObj is shown only when that
        // promotion carries gold.
        IapInfo info = IapManager.instance.GetPromotionIapInfo();
        Assert.Equal("$ " + info.price, offer.txtPrice.text);
        Assert.Equal(info.gold > 0, offer.goldObj.activeSelf);

        offer.OnEnterIap();
        Run(0.2f);
        Assert.NotSame(info, IapManager.instance.GetPromotionIapInfo());
        Assert.False(data.isRecommontBuy);
        Assert.False(UIManagerT.Singleton.GetWindowActive("RecommenIapPanel"));
        AssertNoErrors();
    }

    [Fact]
    public void HolidayOfferShowsWhileTheHolidayRunsAndClosesOnceBought()
    {
        Garage();
        AndroidInAppPurchaseManager.Client = new PayingClient();
        PlayerData data = PlayerData.instance;
        // The holiday table's row, running today.
        HolidayItem holiday = HolidayGiftManager.instance.holidayList[0];
        // The dates are moved to run from yesterday through today, so haveHoliDay reports this
        // row's id whatever the table held.
        holiday.beginDate = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        holiday.endDate = DateTime.Now.ToString("yyyy-MM-dd");
        Assert.Equal(holiday.id, HolidayGiftManager.instance.haveHoliDay);
        int gold = data.gold;

        MainPanel menu = new GameObject("Menu").AddComponent<MainPanel>();
        menu.enabled = false;
        menu.OpenChristmasPanel();
        Run(0.1f);
        UIChristmasPanel offer = Shown<UIChristmasPanel>("ChristmasPanel");
        Assert.Equal("$ 0.99", offer.txtPrice.text);

        offer.Buy();
        Run(0.2f);
        Assert.Equal(gold + 20000, data.gold);
        // Buying stores 1 under "Christmas" plus the year, and haveHoliDay then drops to 0, which
        // closes the window.
        Assert.Equal(1, PlayerPrefs.GetInt("Christmas" + DateTime.Now.Year));
        Assert.Equal(0, HolidayGiftManager.instance.haveHoliDay);
        Assert.False(UIManagerT.Singleton.GetWindowActive("ChristmasPanel"));
        AssertNoErrors();
    }

    [Fact]
    public void ShopItemsApplyTheirEffects()
    {
        Garage();
        AndroidInAppPurchaseManager.Client = new PayingClient();
        PlayerData data = PlayerData.instance;
        int keys = data.unlockMotorKey;
        int lives = data.addMotorLife;
        MainPanel menu = new GameObject("Menu").AddComponent<MainPanel>();
        menu.enabled = false;
        menu.OpenIapWnd();
        Run(0.1f);

        // The promotion is read before Left_Iap, which is bought last, is bought. The checks then
        // show that the Left node no longer offers that promotion's gold plus diamonds, and that
        // its PAYSUCCESS count is keyed by its id.
        IapInfo promotion = IapManager.instance.GetPromotionIapInfo();
        foreach (string node in new[] { "Right_Iap", "motorkey_Iap", "motorlife_Iap", "Left_Iap" })
        {
            ShopNode(node).buyBtn.onClick.Invoke();
            Run(0.2f);
        }
        Assert.True(data.haveBuyDoubleCoin);
        // After double coin is bought, its Right_Iap node is hidden.
        Assert.False(GameObject.Find("IapWindowPanel").transform.Find("Right_Iap").gameObject.activeSelf);
        Assert.Equal(keys + 1, data.unlockMotorKey);
        Assert.Equal(lives + 1, data.addMotorLife);
        Assert.NotEqual("" + (promotion.gold + promotion.diamond), ShopNode("Left_Iap").txtGet.text);
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerData.PAYSUCCESS + promotion.id));
        AssertNoErrors();
    }

    [Fact]
    public void KeyBoughtForAModeStillUnaffordableAddsOneKey()
    {
        Garage();
        AndroidInAppPurchaseManager.Client = new PayingClient();
        PlayerData data = PlayerData.instance;
        int keys = data.unlockMotorKey;
        // The special-mode panel waiting on the key for a mode the player cannot pay for.
        GameObject modes = new GameObject("SpecailLevelModel");
        // Kept inactive, so only _unLockInfo, mark 33, is set and none of the panel's own
        // lifecycle runs; the purchase then finds it waiting on a key.
        modes.SetActive(false);
        modes.AddComponent<ShowSpecailLevelModel>()._unLockInfo = LevelManager.instance.GetSpcialLevelModelInfoWithMark(33);
        data.lvModelIapGetkey = true;

        // The purchase is started straight from IapManager with the add-key item, bypassing any
        // window. It gives one key and clears lvModelIapGetkey.
        IapManager.instance.InPurchasing(IapManager.instance.GetIapInfoFromID(IapManager.addKeyID));
        Run(0.2f);
        Assert.Equal(keys + 1, data.unlockMotorKey);
        Assert.False(data.lvModelIapGetkey);
        AssertNoErrors();
    }

    [Fact]
    public void RefusedBikeFromTheTryBikeWindowReopensItToBuyOnceAndALaterRefusalIsCounted()
    {
        Garage();
        UITryBikeFreeWnd tryBike = UIManagerT.Singleton.ShowWindow("TryBikeFreeWindowPanel").GetGameObject().GetComponent<UITryBikeFreeWnd>();
        VehicleCfgInfo bike = VehicleManager.instance.GetFreeVehicleInfo();
        tryBike.ShowCar("", "", "", bike.id, TryFreeBkeState.Buy);
        Run(0.1f);

        tryBike.OnSure();
        Run(0.2f);
        // Unity's == reports a destroyed component as null, so the refusal destroyed the try-bike
        // window.
        Assert.True(tryBike == null);
        // The bike's item id is its vehicle id plus 30, so the failure, the reopened window's
        // price and the absent bought bike are all checked against bike.id + 30.
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerData.PAYFAIL + (bike.id + 30)));
        Shown<UICommonWnd>("PayBackWindowPanel").OnDoSth();
        Run(0.1f);
        UITryBikeFreeWnd reopened = Shown<UITryBikeFreeWnd>("TryBikeFreeWindowPanel");
        Assert.Equal("$ " + IapManager.instance.GetIapInfoFromID(bike.id + 30).price, reopened.txtprice.text);
        Assert.Null(PlayerData.instance.GetBoughtVehicle(bike.id));
        // This refusal reopens the window instead of counting a cancel, so totalCancelPayKey stays
        // 0.
        Assert.Equal(0, PlayerData.instance.totalCancelPayKey);

        reopened.OnClose();
        // Item 17, the id the gold-package test keys its counts with, is refused after the window
        // is closed. This refusal counts a cancel and leaves the try-bike window shut.
        IapManager.instance.InPurchasing(IapManager.instance.GetIapInfoFromID(17));
        Run(0.2f);
        Shown<UICommonWnd>("PayBackWindowPanel").OnDoSth();
        Run(0.1f);
        Assert.Equal(1, PlayerData.instance.totalCancelPayKey);
        Assert.False(UIManagerT.Singleton.GetWindowActive("TryBikeFreeWindowPanel"));
        AssertNoErrors();
    }
}
