/*
 * Drives the menu's daily prize, free-coin video, interstitial and lucky-wheel flows end to end.
 * Each test builds the StartGarage menu with Menu and registers the window prefabs its flow opens.
 * It then calls the handlers a button or the ad network would call and advances frames with Run.
 * Afterwards it checks PlayerData, PlayerPrefs and which windows are open. Ad-network replies are
 * simulated by SendMessage to the object named Global, so their string payloads go to the same
 * receivers as on the device. Each test here finishes with AssertNoErrors.
 */
using System;
using ClientCore;
using Quabetec;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class AdsDailyLuckyTests : GameTest
{
    // The StartGarage menu: Global, the window root, the effect camera and the main panel.
    protected static MainPanel Menu()
    {
        StartGarage();
        WindowRoot();
        GameObject effectCamera = new GameObject("EffectCamera");
        effectCamera.tag = "EffectCamera";
        effectCamera.AddComponent<DeformVignette>();
        GameObject go = new GameObject("MainPanel");
        // The panel object stays inactive while its fields and child components are added, so its
        // start-up code runs only at SetActive(true), with the Animators, Buttons and Images
        // already there.
        go.SetActive(false);
        MainPanel panel = go.AddComponent<MainPanel>();
        Fill(panel);
        foreach (GameObject icon in new[] { panel.noviceIapObj, panel.spacialIapObj, panel.goldPackageObj, panel.luckyObj, panel.christmasIapObj })
        {
            icon.AddComponent<Animator>();
        }
        panel.luckyObj.AddComponent<Button>();
        panel.giftBtn.AddComponent<Image>();
        panel.iconImg.AddComponent<Button>();
        panel.fbInviteObj.AddComponent<Button>();
        panel.backGround.gameObject.AddComponent<Image>();
        go.SetActive(true);
        // A tenth of a second of frames lets the panel's start-up code run before the test touches
        // it.
        Run(0.1f);
        return panel;
    }

    protected static GameObject AdCallbackObject()
    {
        return GameObject.Find("Global");
    }

    // The DailyPanel prefab: one UIDailyItem per day under itemsPanel, and the double-award dialog.
    protected static void DailyPrefabs()
    {
        UIDailyPanel panel = WindowPrefab<UIDailyPanel>("DailyPanel");
        Fill(panel);
        // Days are numbered from 1, so DailyItems returns them in hierarchy order: items[0] is
        // Day1 and items[4] is Day5.
        for (int day = 1; day <= 5; day++)
        {
            GameObject go = new GameObject("Day" + day);
            go.transform.SetParent(panel.itemsPanel.transform);
            UIDailyItem item = go.AddComponent<UIDailyItem>();
            Fill(item);
            item.btnTake.AddComponent<Button>();
        }
        WindowPrefab<UICommonWnd>("DoubleAwardWindowPanel");
    }

    /// <summary>
    /// Reads the items of the opened DailyPanel window, not of the prefab. When the panel is closed
    /// GetWindow gives null (as the first test asserts), and this call then fails.
    /// </summary>
    protected static UIDailyItem[] DailyItems()
    {
        return UIManagerT.Singleton.GetWindow("DailyPanel").GetGameObject().GetComponentsInChildren<UIDailyItem>();
    }

    protected static UICommonWnd DoubleAward()
    {
        return UIManagerT.Singleton.GetWindow("DoubleAwardWindowPanel").GetGameObject().GetComponent<UICommonWnd>();
    }

    [Fact]
    public void DailyPrizeIsTakenThroughTheDialogAndStaysTakenAfterARestart()
    {
        MainPanel main = Menu();
        DailyPrefabs();
        int gold = PlayerData.instance.gold;

        main.OpenDailyPanel();
        Run(0.1f);
        UIDailyItem[] items = DailyItems();
        // On a first start only day 1 can be taken: its button is shown and interactable, while
        // day 2's is shown but not interactable.
        Assert.Equal(5, items.Length);
        Assert.Equal("Day 1", items[0].txtHeader.text);
        Assert.True(items[0].btnTake.activeSelf && items[0].btnTake.GetComponent<Button>().interactable);
        Assert.True(items[1].btnTake.activeSelf && !items[1].btnTake.GetComponent<Button>().interactable);
        // The A key erases saved data in the editor only, never on the device.
        Input.SetKey(KeyCode.A, true);
        Run(0.1f);
        Input.SetKey(KeyCode.A, false);
        // The first-start key must still be set after the A press, which is how the test sees that
        // no erase ran.
        Assert.True(PlayerPrefs.HasKey(PlayerData.FIRST_START_TIME_KEY));

        // Taking day 1 opens the double-award dialog, and leaving it with OnExit takes the prize
        // without a video. After two seconds that gives 500 gold and DailyPrize1 = 1, closes
        // DailyPanel and greys the gift button.
        items[0].OnTake();
        DoubleAward().OnExit();
        Run(2f);
        Assert.Equal(gold + 500, PlayerData.instance.gold);
        Assert.Equal(1, PlayerPrefs.GetInt("DailyPrize1"));
        Assert.Null(UIManagerT.Singleton.GetWindow("DailyPanel"));
        Assert.Equal(Color.gray, main.giftBtn.GetComponent<Image>().color);
        AssertNoErrors();

        // Engine and statics are thrown away but the saved data stays. The rebuilt menu therefore
        // still shows gold + 500 and day 1 as taken, with its take button hidden.
        EngineLoop.Reset();
        ClearStatics();
        main = Menu();
        DailyPrefabs();
        main.OpenDailyPanel();
        Run(0.1f);
        items = DailyItems();
        Assert.Equal(gold + 500, PlayerData.instance.gold);
        Assert.True(items[0].takenFlag.activeSelf);
        Assert.False(items[0].btnTake.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void DailyPrizeVideoCallbackPaysTheDayTakenDouble()
    {
        MainPanel main = Menu();
        DailyPrefabs();
        // With continueStartDay at 4 and days 1 to 4 already taken, day 5 (items[4]) is the one
        // open when the panel shows, and day 4 (items[3]) shows its taken flag.
        PlayerData.instance.continueStartDay = 4;
        DailyPrizeManager.instance.TakeDailyPrize(1);
        DailyPrizeManager.instance.TakeDailyPrize(2);
        DailyPrizeManager.instance.TakeDailyPrize(3);
        DailyPrizeManager.instance.TakeDailyPrize(4);
        int gold = PlayerData.instance.gold;
        int diamond = PlayerData.instance.diamond;
        main.OpenDailyPanel();
        Run(0.1f);
        UIDailyItem[] items = DailyItems();
        Assert.True(items[3].takenFlag.activeSelf);
        Assert.True(items[4].btnTake.GetComponent<Button>().interactable);

        // Choosing the video in the dialog leaves payment to the platform's JavaCallback. The test
        // sends it to the object named UIDailyItem with RequireReceiver, so a missing handler
        // becomes an error that AssertNoErrors reports.
        items[4].OnTake();
        DoubleAward().OnDoSth();
        Run(0.1f);
        GameObject.Find("UIDailyItem").SendMessage("JavaCallback", SendMessageOptions.RequireReceiver);
        Run(2f);

        // The video pays day 5 double: 6000 gold and 10 diamonds over the balances read before the
        // panel opened, and DailyPanel closes.
        Assert.Equal(gold + 6000, PlayerData.instance.gold);
        Assert.Equal(diamond + 10, PlayerData.instance.diamond);
        Assert.Equal(1, PlayerPrefs.GetInt("DailyPrize5"));
        Assert.Null(UIManagerT.Singleton.GetWindow("DailyPanel"));
        AssertNoErrors();
    }

    // The ad network's answer, sent to the AdCallback object as the network sends it.
    protected static void AdAnswer(string message, string customValue)
    {
        // Find gives null, and so a NullReferenceException here, when no object is named Global.
        // RequireReceiver turns a message that no component on Global handles into an error.
        GameObject.Find("Global").SendMessage(message, customValue, SendMessageOptions.RequireReceiver);
    }

    [Fact]
    public void FreeCoinVideosFromGarageAndMenuArePaidByTheVideoCallback()
    {
        MainPanel main = Menu();
        WindowPrefab<UICommonWnd>("FreeCoinsWindowPanel");
        // The garage panel's handler only: its own content belongs to the garage, so it stays unwoken.
        GameObject go = new GameObject("GaragePanel");
        // Inactive, so no start-up code of the garage panel runs; only its OpenFreeGolds handler
        // is called.
        go.SetActive(false);
        GaragePanel garage = go.AddComponent<GaragePanel>();
        int gold = PlayerData.instance.gold;

        // From the garage, the free-coins window opens first and its OnDoSth starts the video; the
        // answer with "0" pays 50 gold.
        garage.OpenFreeGolds();
        UIManagerT.Singleton.GetWindow("FreeCoinsWindowPanel").GetGameObject().GetComponent<UICommonWnd>().OnDoSth();
        Run(0.1f);
        AdAnswer("VedioPlayedCallback", "0");
        Assert.Equal(gold + 50, PlayerData.instance.gold);

        // From the menu the test answers right away, and the payload " 0 ", padded with spaces,
        // still pays 50 more, bringing gold to gold + 100.
        main.OpenFreeGolds();
        AdAnswer("VedioPlayedCallback", " 0 ");
        Run(0.1f);
        Assert.Equal(gold + 100, PlayerData.instance.gold);
        AssertNoErrors();
    }

    [Fact]
    public void InterstitialsAreSpacedPerPlacementAndTheExitPlacementQuits()
    {
        StartGarage();
        int closed = 0;
        Action<int> onClosed = v => closed++;
        AdManager ads = AdManager.instance;

        // An end-level interstitial does not call back until the network's InterstitialClosed
        // answer arrives, taking closed from 0 to 1. The home placement right after it does not
        // call back either.
        ads.ShowInterstitial("success", AdManager.INTERSECT_CUSTOM_ENDLEVEL, onClosed);
        Assert.Equal(0, closed);
        AdAnswer("InterstitialClosed", "5");
        Assert.Equal(1, closed);
        ads.ShowInterstitial("home", AdManager.INTERSECT_CUSTOM_FIRST, onClosed);
        Assert.Equal(1, closed);

        // Timed from the first end-level call, a call at 60 s calls back at once (2), calls at 100
        // s and 250 s do not, and a call at 350 s calls back at once (3).
        EngineLoop.Run(60f, 1f);
        ads.ShowInterstitial("success", AdManager.INTERSECT_CUSTOM_ENDLEVEL, onClosed);
        Assert.Equal(2, closed);
        EngineLoop.Run(40f, 1f);
        ads.ShowInterstitial("success", AdManager.INTERSECT_CUSTOM_ENDLEVEL, onClosed);
        Assert.Equal(2, closed);
        EngineLoop.Run(150f, 1f);
        ads.ShowInterstitial("success", AdManager.INTERSECT_CUSTOM_ENDLEVEL, onClosed);
        Assert.Equal(2, closed);
        EngineLoop.Run(100f, 1f);
        ads.ShowInterstitial("success", AdManager.INTERSECT_CUSTOM_ENDLEVEL, onClosed);
        Assert.Equal(3, closed);

        // With noAds set, each of the two pause calls calls back at once, taking closed from 3 to
        // 5, and neither requests a quit.
        PlayerData.instance.noAds = true;
        EngineLoop.Run(200f, 1f);
        ads.ShowInterstitial("fail", AdManager.INTERSECT_CUSTOM_PAUSE, onClosed);
        ads.ShowInterstitial("fail", AdManager.INTERSECT_CUSTOM_PAUSE, onClosed);
        Assert.Equal(5, closed);
        Assert.False(Application.quitRequested);

        // ExitCallback with "0" does not quit until an InterstitialClosed with "1" follows, while
        // ExitCallback with "1" quits at once. quitRequested is cleared in between so the last
        // assert measures only the last answer.
        AdAnswer("ExitCallback", "0");
        Assert.False(Application.quitRequested);
        AdAnswer("InterstitialClosed", "1");
        Assert.True(Application.quitRequested);
        Application.quitRequested = false;
        AdAnswer("ExitCallback", "1");
        Assert.True(Application.quitRequested);
        AssertNoErrors();
    }

    [Fact]
    public void FreeCoinButtonIsEnabledOnlyForAPlayerPastTheNewbieWithAVideoDue()
    {
        StartGarage();
        // Both free-coin times lie in the past, two days and one day ago, so a video is due. At
        // first only the newbie flag keeps the button off, and after it is cleared noAds turns it
        // off again.
        PlayerData.instance.freeCoinTime = DateTime.Now.AddDays(-2);
        PlayerData.instance.freeCoinIntervalTime = DateTime.Now.AddDays(-1);
        GameObject go = new GameObject("FreeCoinButton");
        UIADButton adButton = go.AddComponent<UIADButton>();
        adButton.button = go.AddComponent<MultiImageButton>();
        Run(0.1f);
        Assert.False(adButton.button.interactable);

        PlayerData.instance.newBie = false;
        Run(3.1f);
        Assert.True(adButton.button.interactable);
        PlayerData.instance.noAds = true;
        Run(3.1f);
        Assert.False(adButton.button.interactable);

        // ENABLE is static, so the finally restores it even when the assert fails, and later tests
        // do not run with ads off. While it is off, a new ad button hides its own object.
        AdManager.ENABLE = false;
        try
        {
            GameObject hidden = new GameObject("FreeCoinButton2");
            hidden.AddComponent<UIADButton>().button = hidden.AddComponent<MultiImageButton>();
            Run(0.1f);
            Assert.False(hidden.activeSelf);
        }
        finally
        {
            AdManager.ENABLE = true;
        }
        AssertNoErrors();
    }

    // The UILucky window prefab with its wheel, video button, texts and effect anchor.
    protected static UILucky LuckyPrefab()
    {
        UILucky lucky = WindowPrefab<UILucky>("UILucky");
        Fill(lucky);
        return lucky;
    }

    /// <summary>
    /// Like DailyItems, this reads the opened window; it fails when UILucky is not open.
    /// </summary>
    protected static UILucky LuckyWindow()
    {
        return UIManagerT.Singleton.GetWindow("UILucky").GetGameObject().GetComponent<UILucky>();
    }

    [Fact]
    public void LuckyWheelSpinsAMultipleAndTheSecondPlayStartsTheLuckyLevel()
    {
        MainPanel main = Menu();
        LuckyPrefab();
        // On the first lucky task the bike and level are fixed at 8 and 5. They are written to
        // PlayerPrefs as well as PlayerData, and the video button starts hidden.
        PlayerData.instance.newBie = false;

        main.OpenLuckyPanel();
        Run(0.1f);
        UILucky lucky = LuckyWindow();
        Assert.Equal(8, PlayerData.instance.luckyMotorId);
        Assert.Equal(5, PlayerData.instance.luckyLevelId);
        Assert.Equal(8, PlayerPrefs.GetInt("LuckyMotorIdKey"));
        Assert.Equal(5, PlayerPrefs.GetInt("LuckyLevelIdKey"));
        Assert.False(lucky.vedioObj.activeSelf);

        // The first OnPlay spins the wheel. After 5 s the multiple is one of 2, 3, 4, 5 or 10, the
        // reward text reads " × " and the number, and the video button is shown.
        lucky.OnPlay();
        Run(5f);
        int multiple = PlayerData.instance.luckyMultiple;
        Assert.Contains(multiple, new[] { 2, 3, 4, 5, 10 });
        Assert.Equal(" × " + multiple, lucky.txtReward.text);
        Assert.True(lucky.vedioObj.activeSelf);
        AssertNoErrors();

        // Each built scene gets a FlareCamera-tagged object, and the loaded TrafficManager prefab
        // gets its component. The second OnPlay then sets onLuckyTask and a level of group 5, and
        // one 0.02 s frame later Grass_Noon is active with bike 8's prefab as the local motor.
        EngineLoop.SceneBuilder = scene =>
        {
            Host.BuildScene(scene);
            new GameObject("FlareCamera").tag = "FlareCamera";
        };
        Resources.Load<GameObject>("TrafficManager").AddComponent<TrafficManager>();
        lucky.OnPlay();
        Assert.True(PlayerData.instance.onLuckyTask);
        Assert.Equal(5, LevelManager.instance.curLevel.group);
        EngineLoop.Frame(0.02f);
        Assert.Equal("Grass_Noon", SceneManager.GetActiveScene().name);
        Assert.Equal(VehicleManager.instance.GetVehicleInfo(8).prefab + "(Clone)", LevelManager.instance.localMotor.name);
        AssertNoErrors();
    }

    [Fact]
    public void LaterLuckyTasksPickABikeFromFourToNineAndALevelOfItsGroupAndKeepThem()
    {
        MainPanel main = Menu();
        LuckyPrefab();
        // With firstLuckyTask off the pick is random: bike 4 to 9 and a level from (motor − 1) × 5
        // + 1 to (motor − 1) × 5 + 10, so for bike 4 levels 16 to 25.
        PlayerData.instance.firstLuckyTask = false;

        main.OpenLuckyPanel();
        Run(0.1f);
        int motor = PlayerData.instance.luckyMotorId;
        int level = PlayerData.instance.luckyLevelId;
        Assert.InRange(motor, 4, 9);
        Assert.InRange(level, (motor - 1) * 5 + 1, (motor - 1) * 5 + 10);
        Assert.False(string.IsNullOrEmpty(LuckyWindow().txtTask.text));

        // Closing and reopening the window must keep the same bike and level, so the pick holds
        // for the task and is not redrawn on each opening.
        LuckyWindow().OnCloseLucky();
        Run(0.1f);
        main.OpenLuckyPanel();
        Run(0.1f);
        Assert.Equal(motor, PlayerData.instance.luckyMotorId);
        Assert.Equal(level, PlayerData.instance.luckyLevelId);
        AssertNoErrors();
    }

    [Fact]
    public void LuckyVideoRespinsTheWheelByTheConfiguredWeightsWithoutTheCoinBonus()
    {
        MainPanel main = Menu();
        LuckyPrefab();
        main.OpenLuckyPanel();
        Run(0.1f);
        UILucky lucky = LuckyWindow();
        lucky.OnPlay();
        Run(5f);
        int gold = PlayerData.instance.gold;

        // Weights 40, 25, 20, 10, 5 for the multiples 2, 3, 4, 5, 10: the roll falls in 0..99.
        UnityEngine.Random.InitState(11);
        // Seeded with 11, this draw is the roll the respin is expected to make. For example, 70 is
        // past 65 and below 85, so the multiple is 4.
        int roll = UnityEngine.Random.Range(0, 100);
        int expected = roll < 40 ? 2 : roll < 65 ? 3 : roll < 85 ? 4 : roll < 95 ? 5 : 10;
        lucky.OnClickVedio();
        // Reseeding right before the video answer makes the respin draw from the same seed that
        // gave roll.
        UnityEngine.Random.InitState(11);
        AdAnswer("VedioPlayedCallback", "4");
        Assert.Equal(expected, PlayerData.instance.luckyMultiple);
        Run(5f);
        Assert.Equal(" × " + expected, lucky.txtReward.text);
        // Gold is unchanged: the video respin only sets the multiple and pays no coin bonus.
        Assert.Equal(gold, PlayerData.instance.gold);
        AssertNoErrors();
    }
}
