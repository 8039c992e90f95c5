// Garage jobs (shared/notes/G4.md J6-J10, J16, J17): browse and select, buy a bike, upgrade,
// gloves, the bike showcase and the free-bike trial, each from the handler a button calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClientCore;
using Quabetec;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test gets its own recording store, because xUnit builds a new instance for every test. The
/// base constructor runs first and sets the billing client to an UnpaidClient, so the constructor
/// here then replaces it with the recorder.
/// </summary>
public class GarageTests : GameTest
{
    // The store as the stand-in answers it (unpaid), keeping the product names the game asked for.
    protected class RecordingClient : IBillingClient
    {
        /// <summary>
        /// Every sku passed to Purchase, in call order. Tests compare this list with the product
        /// names they expect, and an empty list means no store purchase was started.
        /// </summary>
        public readonly List<string> Purchases = new List<string>();
        /// <summary>
        /// Every call is forwarded to an UnpaidClient, so the game gets the same answers it gets
        /// from the client ClearStatics installs.
        /// </summary>
        readonly UnpaidClient store = new UnpaidClient();

        public bool IsConnected => store.IsConnected;

        public void Connect() => store.Connect();

        public void Purchase(string sku)
        {
            // The sku is recorded before it is forwarded, so it is kept even when the unpaid
            // answer comes back at once.
            Purchases.Add(sku);
            store.Purchase(sku);
        }

        public void Consume(string sku) => store.Consume(sku);

        public void RetrieveProducDetails() => store.RetrieveProducDetails();
    }

    protected readonly RecordingClient store = new RecordingClient();

    public GarageTests()
    {
        AndroidInAppPurchaseManager.Client = store;
    }

    // A player who owns the given bikes (bike 1 is the newbie purchase), rides the first, has the
    // given gold and is at player level 2.
    protected static void Player(int gold, params int[] bikes)
    {
        foreach (int id in bikes)
        {
            PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(id));
        }
        // bikes[0] is read without a check, so an empty array throws IndexOutOfRangeException.
        // GarageScene passes { 1 } when no bikes are given.
        PlayerData.instance.curUseVehicle = bikes[0];
        PlayerData.instance.gold = gold;
        PlayerData.instance.playerExp = 1000;
        PlayerData.instance.newBie = false;
        // Writes these values, so Saved() and a later start read them back instead of the
        // defaults.
        PlayerData.instance.Save();
    }

    // The StartGarage scene with the garage open: the Global managers, the window root and windows,
    // the main panel (hidden), the tagged effect camera and preview parent, the bike scroll view with
    // its Content, the card list and the garage panel. Players are set up with Player(...) first.
    protected static GaragePanel Garage(int gold = 1000, params int[] bikes)
    {
        // The garage is built in two steps so a test can change PlayerData between them.
        // UpgradingTakesTheGoldRaisesTheLevelAndSavesIt sets guideToUpAttribute this way before
        // the panel opens.
        GarageScene(gold, bikes);
        return OpenGarage();
    }

    protected static void GarageScene(int gold, params int[] bikes)
    {
        StartGarage();
        // An empty bikes array becomes { 1 }, so Garage(6000) is a player who owns only bike 1.
        Player(gold, bikes.Length == 0 ? new[] { 1 } : bikes);
        WindowRoot();
        foreach (string window in new[] { "CommonWindowPanel", "PayBackWindowPanel" })
        {
            // The references are filled on the loaded prefab itself, before any window is shown
            // from it.
            Fill(WindowPrefab<UICommonWnd>(window));
        }
        Fill(WindowPrefab<UIShowBikeWnd>("ShowBike"));
        Fill(WindowPrefab<UITryBikeFreeWnd>("TryBikeFreeWindowPanel"));
        GameObject main = new GameObject("MainPanel");
        main.SetActive(false);
        main.AddComponent<MainPanel>();
        GameObject camera = new GameObject("EffectCamera") { tag = "EffectCamera" };
        camera.AddComponent<DeformVignette>();
        new GameObject("PreviewParent") { tag = "PreviewParent" };
        GameObject scroll = new GameObject("bike_Scroll");
        scroll.AddComponent<ScrollRect>();
        new GameObject("Content").transform.SetParent(scroll.transform);
        // Content is parented under bike_Scroll, then found by name to get its RectTransform.
        // Cards() later looks here for the GarageNode cards.
        GameObject.Find("Content").AddComponent<RectTransform>();

        GameObject card = Resources.Load<GameObject>("Prefabs/UI/GarageItem");
        card.AddComponent<RectTransform>();
        // Btn is set again after Fill has run, to the first Button found in the card or its
        // children.
        Fill(card.AddComponent<GarageNode>()).Btn = card.GetComponentInChildren<Button>();
        // GarageInfos gets the card as its item. The tests expect 11 cards under Content for bikes
        // and 4 for gloves.
        new GameObject("GarageInfos").AddComponent<GarageInfos>().garageItem = card;
    }

    protected static GaragePanel OpenGarage()
    {
        GameObject go = new GameObject("GaragePanel");
        go.SetActive(false);
        // The object is inactive while GaragePanel is added and filled, so all its references
        // exist when it is switched on.
        GaragePanel panel = Fill(go.AddComponent<GaragePanel>());
        go.SetActive(true);
        // The control state is set to Garage before the frames run, so the panel works in the
        // garage state.
        UIController.controlState = UIControlState.Garage;
        Run(0.1f);
        return panel;
    }

    protected static GarageNode[] Cards()
    {
        // Cards are looked up again on each call. After ChangeGaragePanelType the same call
        // returns the glove cards.
        return GameObject.Find("Content").GetComponentsInChildren<GarageNode>();
    }

    protected static string Preview()
    {
        Transform parent = GameObject.FindWithTag("PreviewParent").transform;
        // With exactly one child this is its name, such as Moto02_preview(Clone). Otherwise it is
        // a count such as "2 previews", so an old preview left beside the new one fails a name
        // comparison.
        return parent.childCount == 1 ? parent.GetChild(0).name : parent.childCount + " previews";
    }

    protected static UICommonWnd Window(string name)
    {
        WPanelInterface window = UIManagerT.Singleton.GetWindow(name);
        // Null when the window is not active, so Assert.Null(Window(...)) checks that a window has
        // closed.
        return UIManagerT.Singleton.GetWindowActive(name) ? window.GetGameObject().GetComponent<UICommonWnd>() : null;
    }

    // save.dat as the next start reads it.
    protected static PlayerData Saved()
    {
        // A separate object, built through the constructor even if it is not public. Load fills it
        // from the saved file rather than from the live instance.
        PlayerData saved = (PlayerData)Activator.CreateInstance(typeof(PlayerData), true);
        saved.Load();
        return saved;
    }

    [Fact]
    public void BrowsingShowsEachBikeAndSelectsAnOwnedOne()
    {
        GaragePanel garage = Garage(1000, 1, 2);
        // All 11 bikes get a card, owned or not.
        Assert.Equal(11, Cards().Length);

        // OnNext goes to bike 2, which is owned. It becomes the bike in use both in PlayerData and
        // in PlayerPrefs "UseVehicle", and its preview replaces bike 1's.
        garage.OnNext();
        Run(0.1f);
        Assert.Equal("Bike 2", garage.txtName.text);
        Assert.Equal(2, PlayerData.instance.curUseVehicle);
        Assert.Equal(2, PlayerPrefs.GetInt("UseVehicle"));
        Assert.Equal("Moto02_preview(Clone)", Preview());

        garage.OnNext();
        Run(0.1f);
        // Bike 3 is not owned, so the lock panel shows and the bike in use stays 2.
        Assert.True(garage.lockPanel.activeSelf);
        Assert.Equal(2, PlayerData.instance.curUseVehicle);

        // The first card's button goes back to bike 1 and sets MainPanel.changebike.
        Cards()[0].Btn.onClick.Invoke();
        Run(0.1f);
        Assert.Equal(1, garage._curId);
        Assert.Equal(1, PlayerData.instance.curUseVehicle);
        Assert.Equal("Moto01_preview(Clone)", Preview());
        Assert.True(MainPanel.instance.changebike);

        // Switching to gloves fills Content again, this time with 4 cards.
        garage.ChangeGaragePanelType((int)GaragePanelType.Glove);
        Run(0.1f);
        Assert.Equal(4, Cards().Length);
        AssertNoErrors();
    }

    [Fact]
    public void BuyingABikeTakesItsGoldAndSavesIt()
    {
        GaragePanel garage = Garage(6000);
        garage.OnNext();
        garage.OnBuy();
        Run(0.1f);

        // Bike 2 costs 5000 by these figures: 6000 - 5000 = 1000, both in PlayerData and under
        // "GoldKey".
        Assert.Equal(1000, PlayerData.instance.gold);
        Assert.Equal(1000, PlayerPrefs.GetInt("GoldKey"));
        Assert.Equal(2, PlayerData.instance.curUseVehicle);
        Assert.False(garage.lockPanel.activeSelf);
        Assert.DoesNotContain(garage.upgradeItems, item => item.levelUpTip.activeSelf);
        // The bike is in the saved file and was paid with gold, so no store purchase was started.
        Assert.NotNull(Saved().GetBoughtVehicle(2));
        Assert.Empty(store.Purchases);
        AssertNoErrors();
    }

    [Fact]
    public void ABikeAboveThePlayersLevelNeedsAnUnlockKeyElsePurchase23()
    {
        GaragePanel garage = Garage(40000);
        // With one unlockMotorKey, bike 3 is bought even though it is above the player's level.
        // The key is spent and 40000 - 12000 = 28000 gold is left.
        PlayerData.instance.unlockMotorKey = 1;
        garage.Refresh(3);
        garage.OnBuy();
        Assert.NotNull(Saved().GetBoughtVehicle(3));
        Assert.Equal(0, PlayerData.instance.unlockMotorKey);
        Assert.Equal(28000, PlayerData.instance.gold);

        garage.Refresh(4);
        // Bike 4 with no key sets garageIapGetKey at once and starts the feature199 purchase. The
        // unpaid answer clears the flag and shows the pay-fail text, and gold, keys and bikes stay
        // unchanged.
        garage.OnBuy();
        Assert.True(PlayerData.instance.garageIapGetKey);
        Run(0.1f);
        Assert.Equal(new[] { "com.racing.motorcycle.rider.feature199" }, store.Purchases);
        Assert.False(PlayerData.instance.garageIapGetKey);
        Assert.True(Window("PayBackWindowPanel").txtPayFail.gameObject.activeSelf);
        Assert.Null(PlayerData.instance.GetBoughtVehicle(4));
        Assert.Equal(28000, PlayerData.instance.gold);
        Assert.Equal(0, PlayerData.instance.unlockMotorKey);
        AssertNoErrors();
    }

    [Fact]
    public void Bikes5And10AreSoldOnlyByPurchase()
    {
        GaragePanel garage = Garage(1000000);
        // Card index 4, counted from 0, is bike 5. Its price shows as a store price, not as gold.
        Cards()[4].Btn.onClick.Invoke();
        Assert.Equal("$ 6.99", garage.txtNoviceTip.text);
        garage.OnBuy();
        Run(0.1f);
        garage.Refresh(10);
        garage.OnBuy();
        Run(0.1f);

        // Both buys start a store purchase, in order. Even with a million gold, neither bike is
        // taken or charged in gold.
        Assert.Equal(new[] { "com.racing.motorcycle.rider.starter699", "com.racing.motorcycle.rider.moto10" }, store.Purchases);
        Assert.Null(PlayerData.instance.GetBoughtVehicle(5));
        Assert.Null(PlayerData.instance.GetBoughtVehicle(10));
        Assert.Equal(1000000, PlayerData.instance.gold);
        Assert.Equal(1, PlayerData.instance.curUseVehicle);
        AssertNoErrors();
    }

    [Fact]
    public void TooLittleGoldOffersTheGoldPackWhoseButtonStartsThePurchase()
    {
        GaragePanel garage = Garage(1000);
        garage.Refresh(2);
        // 1000 gold is too little for bike 2's 5000. The common window offers a 20000 gold pack
        // for $ 1.99; OnDoSth starts that purchase and closes the window.
        garage.OnBuy();
        UICommonWnd offer = Window("CommonWindowPanel");
        Assert.True(offer.objBuyGold.activeSelf);
        Assert.Equal("$ 1.99", offer.txtBtn.text);
        Assert.Equal("20000", offer.txtGold.text);
        offer.OnDoSth();
        Run(0.1f);
        Assert.Equal(new[] { "com.racing.motorcycle.rider.coin199" }, store.Purchases);
        Assert.Null(Window("CommonWindowPanel"));

        // above the player's level with no key
        garage.Refresh(9);
        garage.OnBuy();
        Assert.Equal("$ 19.99", Window("CommonWindowPanel").txtBtn.text);
        // OnExit closes the $ 19.99 offer without a purchase, so the count below stays at 2.
        Window("CommonWindowPanel").OnExit();
        Run(0.1f);

        // an upgrade short of gold
        PlayerData.instance.gold = 100;
        garage.Refresh(1);
        // With 100 gold, upgrading attribute 0 also offers gold. Its OnDoSth starts the second
        // purchase.
        garage.OnLevelUp(0);
        Window("CommonWindowPanel").OnDoSth();
        Run(0.1f);

        Assert.Equal(2, store.Purchases.Count);
        Assert.Equal(100, PlayerData.instance.gold);
        Assert.Equal(0, (int)PlayerData.instance.GetBoughtVehicle(1).attrLevel[0]);
        Assert.Null(PlayerData.instance.GetBoughtVehicle(2));
        AssertNoErrors();
    }

    [Fact]
    public void UpgradingTakesTheGoldRaisesTheLevelAndSavesIt()
    {
        GarageScene(5000);
        PlayerData.instance.guideToUpAttribute = true;
        GaragePanel garage = OpenGarage();
        // The guide shows with the first upgrade's price, 1000.
        Assert.True(garage.guideUpAttribute.activeSelf);
        Assert.Equal("1000", garage.txtGuidePrice.text);

        garage.OnLevelUp(0);
        // 5000 - 1000 = 4000, and the first upgrade also ends the guide.
        Assert.Equal(4000, PlayerData.instance.gold);
        Assert.False(PlayerData.instance.guideToUpAttribute);
        Assert.False(garage.guideUpAttribute.activeSelf);

        garage.OnLevelUp(1);
        // Attribute 1 costs 800, so 4000 - 800 = 3200.
        Assert.Equal(3200, PlayerData.instance.gold);
        Assert.True(PlayerData.instance.haveUpBikeAttribute);
        VehicleInfo saved = Saved().GetBoughtVehicle(1);
        // The saved levels are {1, 1, 0}. Attribute 0 is now 108, and attribute 1's next price
        // shows 1600.
        Assert.Equal(new[] { 1, 1, 0 }, saved.attrLevel.Select(l => (int)l));
        Assert.Equal(108f, (float)saved.attr[0]);
        Assert.Equal("108", garage.attrBars[0].txtCurVal.text);
        Assert.Equal("1600", garage.upgradeItems[1].txtConsume.text);
        // Runs six seconds of frames after the upgrades and expects no errors from them.
        Run(6f);
        AssertNoErrors();
    }

    [Fact]
    public void TheGuideTakesAtMost80PercentAndTheLastLevelShowsMax()
    {
        GarageScene(500);
        PlayerData.instance.GetBoughtVehicle(1).attrLevel[2] = 4;
        PlayerData.instance.newBieBuyMotor = true;
        GaragePanel garage = OpenGarage();
        garage.OnLevelUp(2);
        // With 500 gold, the guided upgrade from level 4 takes 400, which is 80 percent of 500. It
        // leaves 100 and clears newBieBuyMotor.
        Assert.Equal(100, PlayerData.instance.gold);
        Assert.False(PlayerData.instance.newBieBuyMotor);

        VehicleUpgradeItem item = garage.upgradeItems[2];
        // At level 5 the item shows max and hides its button. Calling OnLevelUp(2) again changes
        // neither the level nor the gold.
        Assert.True(item.textMax.activeSelf);
        Assert.False(item.btnLevelUp.activeSelf);
        garage.OnLevelUp(2);
        Assert.Equal(5, (int)Saved().GetBoughtVehicle(1).attrLevel[2]);
        Assert.Equal(100, PlayerData.instance.gold);
        AssertNoErrors();
    }

    [Fact]
    public void GlovesAreSelectedWhenOwnedAndBoughtWithEnoughGold()
    {
        GaragePanel garage = Garage(12000);
        garage.ChangeGaragePanelType((int)GaragePanelType.Glove);
        Cards()[1].Btn.onClick.Invoke();
        // 12000 - 9000: the second glove costs 3000. Buying it also selects it and saves it.
        Assert.Equal(9000, PlayerData.instance.gold);
        Assert.Equal(2, PlayerData.instance.curUseGlove);
        Assert.NotNull(Saved().GetBoughtGlove(2));

        Run(0.1f);
        Assert.False(Cards()[2].redDot.activeSelf);
        // Tapping the owned first glove selects it and stores "UseGlove" 1. After a frame the
        // selection mark moves to card 0.
        Cards()[0].Btn.onClick.Invoke();
        Assert.Equal(1, PlayerPrefs.GetInt("UseGlove"));
        Run(0.1f);
        Assert.True(Cards()[0].imgSelect.gameObject.activeSelf);
        Assert.False(Cards()[1].imgSelect.gameObject.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void AGloveShortOfGoldIsOfferedGoldAndKeptForThePurchase()
    {
        GaragePanel garage = Garage(2000);
        garage.ChangeGaragePanelType((int)GaragePanelType.Glove);
        Cards()[3].Btn.onClick.Invoke();
        // The fourth glove with 2000 gold brings up a $ 4.99 gold offer.
        UICommonWnd offer = Window("CommonWindowPanel");
        Assert.Equal("$ 4.99", offer.txtBtn.text);
        offer.OnDoSth();
        // OnDoSth keeps glove id 4 and garageBuyGloveKey while the purchase is pending.
        Assert.True(PlayerData.instance.garageBuyGloveKey);
        Assert.Equal(4, PlayerData.instance.garageBuyGloveId);

        Run(0.1f);
        Assert.Equal(new[] { "com.racing.motorcycle.rider.coin499" }, store.Purchases);
        // The unpaid answer clears the key. No glove is added and the gold stays 2000.
        Assert.False(PlayerData.instance.garageBuyGloveKey);
        Assert.Null(PlayerData.instance.GetBoughtGlove(4));
        Assert.Equal(2000, PlayerData.instance.gold);
        AssertNoErrors();
    }

    [Fact]
    public void TheShowcaseOpensTheGarageOnTheBike()
    {
        GaragePanel garage = Garage(1000, 1, 2);
        UIShowBikeWnd show = UIManagerT.Singleton.ShowWindow("ShowBike").GetGameObject().GetComponent<UIShowBikeWnd>();
        show.ShowCar(2, false);
        Assert.Equal("Bike 2", show.txtBikeName.text);
        // From the garage, the showcase for owned bike 2 selects that bike, sets changebike, shows
        // its preview and closes itself.
        show.OpenGarage();
        Run(0.1f);
        Assert.Equal(2, garage._curId);
        Assert.Equal(2, PlayerData.instance.curUseVehicle);
        Assert.True(MainPanel.instance.changebike);
        Assert.Equal("Moto02_preview(Clone)", Preview());
        Assert.False(UIManagerT.Singleton.GetWindowActive("ShowBike"));

        UIController.controlState = UIControlState.Main;
        show = UIManagerT.Singleton.ShowWindow("ShowBike").GetGameObject().GetComponent<UIShowBikeWnd>();
        show.ShowCar(3, true);
        show.OpenGarage();
        // From the main menu, with bike 3 and the buy flag, OpenGarage sets buyBike and
        // enterGarage but keeps bike 2 in use.
        Assert.True(PlayerData.instance.buyBike);
        Assert.True(PlayerData.instance.enterGarage);
        Assert.Equal(2, PlayerData.instance.curUseVehicle);
        Run(0.1f);
        Assert.Equal("StartGarage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The next frames load StartGarage again, which destroys the garage panel. Unity's
        // overloaded == reports the destroyed component as null.
        Assert.True(garage == null);
        AssertNoErrors();
    }

    [Fact]
    public void TheFreeTrialOfferPlaysAVideoThenLendsTheBikeForARun()
    {
        Garage(1000);
        PlayerData.instance.totalLevelFailedCount = 3;
        UITryBikeFreeWnd offer = UIManagerT.Singleton.ShowWindow("TryBikeFreeWindowPanel").GetGameObject().GetComponent<UITryBikeFreeWnd>();
        offer.ShowCar("try", "free", "ok", VehicleManager.instance.GetFreeVehicleInfo().id, TryFreeBkeState.Show);
        // After three failed levels the offer for the free vehicle shows its exit button and the
        // name Bike 2.
        Assert.True(offer.objExit.activeSelf);
        Assert.Equal("Bike 2", offer.txtname.text);

        offer.OnSure();
        // The first OnSure goes to the video. The callback sent to Global with FREEBIKE_TYPE hides
        // the exit button and leaves the failure count at 3.
        GameObject.Find("Global").SendMessage("VedioPlayedCallback", AdManager.FREEBIKE_TYPE + "", SendMessageOptions.RequireReceiver);
        Assert.False(offer.objExit.activeSelf);
        Assert.Equal(3, PlayerData.instance.totalLevelFailedCount);

        // The second OnSure lends the bike: UseFreeBike is set, bike 2 is still not owned and the
        // window closes.
        offer.OnSure();
        Run(0.1f);
        Assert.True(PlayerData.instance.UseFreeBike);
        Assert.Null(PlayerData.instance.GetBoughtVehicle(2));
        Assert.False(UIManagerT.Singleton.GetWindowActive("TryBikeFreeWindowPanel"));
        AssertNoErrors();
    }

    [Fact]
    public void TheTrialsBuyOfferStartsThePurchaseAndComesBackUnpaid()
    {
        Garage(1000);
        UITryBikeFreeWnd offer = UIManagerT.Singleton.ShowWindow("TryBikeFreeWindowPanel").GetGameObject().GetComponent<UITryBikeFreeWnd>();
        offer.ShowCar("buy", "sale", "buy", 2, TryFreeBkeState.Buy);
        Assert.Equal("$ 1.99", offer.txtprice.text);
        // In the Buy state OnExit shows objBuyCloseHit instead of closing the window.
        offer.OnExit();
        Assert.True(offer.objBuyCloseHit.activeSelf);
        // OnSure sets BuyFreeBike and starts the moto2 purchase. The unpaid answer closes the
        // offer without giving the bike.
        offer.OnSure();
        Assert.True(PlayerData.instance.BuyFreeBike);
        Run(0.1f);
        Assert.Equal(new[] { "com.racing.motorcycle.rider.moto2" }, store.Purchases);
        Assert.Null(PlayerData.instance.GetBoughtVehicle(2));
        Assert.False(UIManagerT.Singleton.GetWindowActive("TryBikeFreeWindowPanel"));

        // The pay-back window's OnDoSth brings the trial window back with its timer text showing.
        Window("PayBackWindowPanel").OnDoSth();
        offer = UIManagerT.Singleton.GetWindow("TryBikeFreeWindowPanel").GetGameObject().GetComponent<UITryBikeFreeWnd>();
        Assert.True(offer.txttime.gameObject.activeSelf);

        offer.ShowCar("try", "free", "ok", 2, TryFreeBkeState.Video);
        PlayerData.instance.totalLevelFailedCount = 3;
        // In the Video state OnExit resets the failure count from 3 to 0.
        offer.OnExit();
        Assert.Equal(0, PlayerData.instance.totalLevelFailedCount);
        AssertNoErrors();
    }

    [Fact]
    public void ASpecialModeShortOfGoldOffersGold()
    {
        Garage(1000);
        GameObject go = new GameObject("SpecailLevelPanel");
        go.SetActive(false);
        // Filled with 4 items per array while the object is inactive, then activated.
        ShowSpecailLevelModel model = Fill(go.AddComponent<ShowSpecailLevelModel>(), 4);
        go.SetActive(true);
        Run(0.1f);

        // Time types 2 and 3 each cost more than the 1000 gold, so each one offers the $ 1.99 pack
        // and its OnDoSth starts that purchase. Unpaid, mark 12 stays locked and the gold stays
        // 1000.
        model.SwichTimeType(2);
        Assert.Equal("$ 1.99", Window("CommonWindowPanel").txtBtn.text);
        Window("CommonWindowPanel").OnDoSth();
        Run(0.1f);
        model.SwichTimeType(3);
        Window("CommonWindowPanel").OnDoSth();
        Run(0.1f);

        Assert.Equal(2, store.Purchases.Count(p => p == "com.racing.motorcycle.rider.coin199"));
        Assert.False(PlayerData.instance.IsUnlockSpecilMark(12));
        Assert.Equal(1000, PlayerData.instance.gold);
        AssertNoErrors();
    }
}
