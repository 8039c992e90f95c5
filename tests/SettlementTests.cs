// Crash, revive, pause and the results screen, from the HUD's and the results panel's own handlers.
// The race is reached as the level scene holds it: the garage's Global managers, the level chosen in
// LevelManager, the level scene entered (LevelManager.OnEnterLevel spawns the bike, camera and traffic
// prefabs), the LevelCanvas window (HUD with its results panel) shown, and the countdown over.
using System;
using ClientCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives a race's crash, revive, pause and results flows through the HUD's and the results panel's
/// own handlers, then checks player data, saved PlayerPrefs, the time scale, the game state and
/// which windows are open. Each test first calls Race, which readies the loaded prefabs, loads the
/// level's scene, shows the LevelCanvas window and leaves the race Running. The test then calls a
/// handler such as OnPlayDiamond, OnPause or settlement.Show, and advances simulated time with Run
/// so delayed steps can happen. HitOncomingCar starts a crash by sending the bike the trigger
/// message a collision would. Tests read and set the shared singletons (PlayerData.instance,
/// LevelManager.instance, UIManagerT.Singleton) only after Race has started the garage.
/// </summary>
public class SettlementTests : GameTest
{
    /// <summary>
    /// Makes a new empty object with the given name under the owner's transform, so it sits in the
    /// owner's hierarchy and is copied along with it when the owner is a prefab.
    /// </summary>
    protected static GameObject Child(Component owner, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(owner.transform);
        return child;
    }

    /// <summary>
    /// Edits the loaded prefab asset itself, so every later instance, such as the ones OnEnterLevel
    /// spawns, carries the components added here.
    /// </summary>
    protected static T Prefab<T>(string path) where T : Component
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        T component = prefab.GetComponent<T>();
        // An explicit comparison is used rather than ??, because Unity's overloaded == treats a
        // missing or destroyed component as null and ?? would not.
        return component != null ? component : prefab.AddComponent<T>();
    }

    // The race in the level of this group, running, and its HUD.
    protected static HUD Race(int group)
    {
        StartGarage();
        // A player past the tutorial, riding the first bike.
        PlayerData.instance.newBie = false;
        // The bike is bought and then selected, so curVehicle below resolves to an owned bike
        // whose cfg.prefab names the prefab to prepare.
        PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(1));
        PlayerData.instance.curUseVehicle = 1;
        // Callers pass 1021 for an endless ride and 2, 4 or 11 for career levels, as their test
        // names show.
        LevelInfo level = LevelManager.instance.GetLevelFromGroup(group);
        LevelManager.instance.curLevel = level;

        // Prefabs OnEnterLevel spawns: the bike, the main camera and the traffic manager.
        BikeControlEx bike = Prefab<BikeControlEx>("Model/Vehicle/" + PlayerData.instance.curVehicle.cfg.prefab);
        Fill(bike);
        bike.bikeSteer.gameObject.AddComponent<MeshRenderer>();
        GameObject hand = Child(bike, "hand");
        hand.AddComponent<Animator>();
        bike.handAnimation = hand.AddComponent<AnimationTools>();
        Child(bike.handAnimation, "glove").AddComponent<SkinnedMeshRenderer>();
        Fill(Child(bike, "i4_german").AddComponent<RealisticEngineSound>());
        GameObject head = Child(bike, "Head");
        head.tag = "Head";
        head.AddComponent<Rigidbody>();
        // CameraControl follows the bike's cameraPoint child.
        bike.gameObject.AddComponent<CameraControl>().parentTrans = Child(bike, "cameraPoint").transform;
        GameObject camera = Resources.Load<GameObject>("Main Camera");
        // The MainCamera tag is what Camera.main searches for once OnEnterLevel spawns this
        // prefab.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<Animation>();
        camera.AddComponent<CameraShaker>();
        Prefab<TrafficManager>("TrafficManager");

        // The level scene's own objects.
        EngineLoop.SceneBuilder = scene =>
        {
            // After the host's own build, objects tagged FlareCamera and SkyCamera are added, so
            // code that looks them up by tag in the level scene finds them.
            Host.BuildScene(scene);
            new GameObject("FlareCamera").tag = "FlareCamera";
            GameObject sky = new GameObject("SkyCamera");
            sky.tag = "SkyCamera";
            sky.AddComponent<Camera>();
        };
        // The scene name joins the level's sceneType and sceneTime with an underscore.
        SceneManager.LoadScene(level.sceneType + "_" + level.sceneTime);
        // LoadScene finishes only on a later frame, so one 0.02 s frame enters the level before
        // any window is shown.
        EngineLoop.Frame(0.02f);
        WindowRoot();

        // The LevelCanvas window with the HUD and its hidden results panel, and the countdown window.
        HUD prefab = WindowPrefab<HUD>("LevelCanvas");
        Fill(prefab, widgets: true);
        UnityEngine.Object.DestroyImmediate(prefab.uiNewBiew.gameObject);
        // The pause, game-over and quest-tip panels get an Animator, and tests later read its
        // "Hide" bool; each panel starts inactive, so activeSelf shows whether a handler opened
        // it.
        foreach (Transform panel in new[] { prefab.pausePanel, prefab.gameOverPanel, prefab.questTipGo.transform })
        {
            panel.gameObject.AddComponent<Animator>();
            panel.gameObject.AddComponent<AnimationTools>();
            panel.gameObject.SetActive(false);
        }
        // The results panel is an inactive "Settlement" child, so its activeSelf going true means
        // the results have been shown.
        GameObject results = Child(prefab, "Settlement");
        results.SetActive(false);
        prefab.settlement = results.AddComponent<UISettlement>();
        Fill(prefab.settlement, widgets: true);
        prefab.settlement.nextWin.gameObject.AddComponent<MultiImageButton>();
        prefab.settlement.restartFail.gameObject.AddComponent<MultiImageButton>();
        prefab.settlement.contentPanel.AddComponent<Animation>();
        prefab.settlement.newRecord.shaker = Child(prefab.settlement.newRecord, "shaker").AddComponent<UIShaker>();
        WindowPrefab<WWindowDestroy>("CountDown").gameObject.AddComponent<Image>();
        // All prefab edits happen before ShowWindow, because the HUD returned is taken from the
        // shown instance, not from the prefab.
        HUD hud = UIManagerT.Singleton.ShowWindow("LevelCanvas").GetGameObject().GetComponent<HUD>();
        // The state is set to Running directly, and 0.1 s is run so the race is already under way
        // when the caller acts.
        GameStateManager.state = GameState.Running;
        Run(0.1f);
        return hud;
    }

    // The physics engine's message for the bike running into an oncoming car.
    protected static void HitOncomingCar()
    {
        // The car is left inactive, so none of its own components run; only the collider handed to
        // the bike matters.
        GameObject car = new GameObject("Car");
        car.SetActive(false);
        car.AddComponent<VehicleObject>().isOnOppositeLane = true;
        // RequireReceiver makes Unity log an error if the bike has no OnTriggerEnter handler, and
        // AssertNoErrors would then catch it.
        BikeControlEx.instance.gameObject.SendMessage("OnTriggerEnter", car.AddComponent<Collider>(), SendMessageOptions.RequireReceiver);
    }

    [Fact]
    public void CrashOnAnEndlessRideOffersARevivalThatDiamondsPay()
    {
        HUD hud = Race(1021);
        // With 5 diamonds the panel shows a price of "1", and paying it leaves 4 in the saved
        // prefs.
        PlayerData.instance.diamond = 5;

        HitOncomingCar();
        // 1.1 s gives the game-over panel time to come up after the crash.
        Run(1.1f);

        AssertNoErrors();
        Assert.True(hud.gameOverPanel.gameObject.activeSelf);
        Assert.Equal("1", hud.txtDiamond.text);
        Assert.Equal(Language.instance.GetText(50), hud.txtGameOverTitle.text);
        Assert.Equal("1", hud.txtGameOverLife.text);

        hud.OnPlayDiamond();
        Run(1.1f);

        Assert.Equal(4, PlayerPrefs.GetInt(PlayerData.DIAMOND_KEY));
        Assert.Equal(1, PlayerData.instance.totalContinues);
        Assert.Equal(1, PlayerData.instance.reviveCount);
        Assert.False(BikeControlEx.instance.crash);
        Assert.Equal(GameState.Running, GameStateManager.state);
        AssertNoErrors();
    }

    [Fact]
    public void WinningACareerLevelTheFirstTimePaysEveryRowThePrizesAndOpensTheNextLevel()
    {
        HUD hud = Race(4);
        int gold = PlayerData.instance.gold;
        LevelInfo level = LevelManager.instance.curLevel;
        PlayerData.instance.UnlockLevel(4);

        hud.settlement.Show(true, level.prize, 2.2f, 90f, 12, 20f, 5f, 1000f);
        Run(2.5f);

        // Each results row is worth its value times a rate: 2.2 distance gives 220, 12 gives 120,
        // 20 gives 100 and 5 gives 40, so the rows add up to 480 before the prize and the
        // first-win prize.
        int rows = 220 + 12 * 10 + 20 * 5 + 5 * 8;
        Assert.Equal(gold + rows + level.prize + level.prizeFirst, PlayerPrefs.GetInt(PlayerData.GOLD_KEY));
        Assert.Equal(level.cashFirst, PlayerData.instance.diamond);
        // Winning level 4 saves 5 as the current level.
        Assert.Equal(5, PlayerPrefs.GetInt(PlayerData.CUR_LEVEL_KEY));
        Assert.Equal(1, PlayerData.instance.totalGamePlayed);
        Assert.Equal(400, PlayerData.instance.playerExp);
        Assert.True(hud.settlement.nextWin.gameObject.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void CrashInACareerLevelIsRevivedFreeWithThreeSecondsLess()
    {
        HUD hud = Race(2);
        // The clock is read before the crash, so the three seconds taken away can be measured
        // against it.
        float time = LevelManager.instance.time;

        HitOncomingCar();
        Run(3.3f);

        Assert.False(hud.gameOverPanel.gameObject.activeSelf);
        Assert.False(BikeControlEx.instance.crash);
        // The range allows 0.1 s more and 0.2 s less than exactly three seconds.
        Assert.InRange(LevelManager.instance.time, time - 3.2f, time - 2.9f);
        Assert.Equal(0, PlayerData.instance.reviveCount);
        Assert.Equal(1, PlayerData.instance.totalCrash);
        AssertNoErrors();
    }

    [Fact]
    public void CrashWithNoLivesLeftGoesStraightToTheResults()
    {
        HUD hud = Race(1021);
        // One revival already used leaves the endless ride with no lives, since the offer in the
        // first test shows one life.
        PlayerData.instance.reviveCount = 1;

        HitOncomingCar();
        Run(1.1f);

        Assert.False(hud.gameOverPanel.gameObject.activeSelf);
        Assert.True(hud.settlement.gameObject.activeSelf);
        Assert.Equal(1, PlayerData.instance.totalGamePlayed);
        AssertNoErrors();
    }

    [Fact]
    public void TooFewDiamondsStartAPurchaseThatTheUnpaidStoreLeavesOnTheGameOverPanel()
    {
        HUD hud = Race(1021);
        // The purchase window's prefab has to be filled before OnPlayDiamond can open it.
        Fill(WindowPrefab<UICommonWnd>("PayBackWindowPanel"));
        HitOncomingCar();
        Run(1.1f);

        hud.OnPlayDiamond();
        Assert.True(PlayerData.instance.hudIsBuyingDiamond);
        // After 9 s the purchase is no longer pending, yet the bike is still crashed and no
        // revival has been counted.
        Run(9f);

        Assert.False(PlayerData.instance.hudIsBuyingDiamond);
        Assert.True(BikeControlEx.instance.crash);
        Assert.Equal(0, PlayerData.instance.reviveCount);
        Assert.False(hud.settlement.gameObject.activeSelf);

        hud.OnEnd();
        Run(1.1f);
        Assert.True(hud.settlement.gameObject.activeSelf);
        // Leaving hides the game-over panel through its Animator's "Hide" bool rather than by
        // deactivating it.
        Assert.True(hud.gameOverPanel.GetComponent<Animator>().GetBool("Hide"));
        AssertNoErrors();
    }

    [Fact]
    public void VideoRevivalAfterTheTimeRunsOutAddsFifteenSeconds()
    {
        HUD hud = Race(2);
        // 0.01 s left runs out during the next 0.1 s, which brings up the time-out title and the
        // video button.
        LevelManager.instance.time = 0.01f;
        Run(0.1f);

        Assert.True(hud.gameOverPanel.gameObject.activeSelf);
        Assert.Equal(Language.instance.GetText(22), hud.txtGameOverTitle.text);
        Assert.True(hud.playVideoBtn.activeSelf);

        hud.OnPlayVideo();
        Run(1.1f);

        // The video revival gives 15 s; the lower bound allows for the 1.1 s run afterwards.
        Assert.InRange(LevelManager.instance.time, 14.5f, 15f);
        Assert.Equal(GameState.Running, GameStateManager.state);
        AssertNoErrors();
    }

    [Fact]
    public void AnUnansweredRevivalOfferEndsInTheResultsAfterEightSeconds()
    {
        HUD hud = Race(1021);
        HitOncomingCar();
        // At 8 s the results are not shown yet, and 2.2 s later they are, so the offer closes
        // somewhere between those two times.
        Run(8f);
        Assert.False(hud.settlement.gameObject.activeSelf);

        Run(2.2f);
        Assert.True(hud.settlement.gameObject.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void PauseStopsTheRaceAndContinueRunsItAgainAfterTheCountdown()
    {
        HUD hud = Race(2);

        hud.OnPause();
        // Pausing sets the time scale to 0 and the state to Finished.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(hud.pausePanel.gameObject.activeSelf);
        Assert.Equal(GameState.Finished, GameStateManager.state);

        hud.OnContinue();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(hud.pausePanel.GetComponent<Animator>().GetBool("Hide"));
        Assert.True(UIManagerT.Singleton.GetWindowActive("CountDown"));
        // The state is still Finished 2.5 s after continuing and Running by 4.1 s, so the
        // countdown ends between them.
        Run(2.5f);
        Assert.Equal(GameState.Finished, GameStateManager.state);
        Run(1.6f);
        Assert.Equal(GameState.Running, GameStateManager.state);
        AssertNoErrors();
    }

    [Fact]
    public void EscapeAndLeavingTheAppPauseTheRace()
    {
        HUD hud = Race(2);
        // The key is held for exactly one frame, which is enough for the HUD to see Escape.
        Input.SetKey(KeyCode.Escape, true);
        EngineLoop.Frame(0.02f);
        Input.SetKey(KeyCode.Escape, false);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(GameState.Finished, GameStateManager.state);

        hud.OnContinue();
        Run(4.1f);
        // The same pause happens when the HUD gets OnApplicationPause(true), the message Unity
        // sends when the app goes to the background.
        hud.gameObject.SendMessage("OnApplicationPause", true, SendMessageOptions.RequireReceiver);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(hud.pausePanel.gameObject.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void QuitToTheMenuEndsTheLuckyTask()
    {
        HUD hud = Race(2);
        PlayerData.instance.onLuckyTask = true;
        PlayerData.instance.luckyMultiple = 3;
        PlayerData.instance.luckyLevelId = 2;
        hud.OnPause();

        hud.BackToEntryScene();
        Run(0.1f);

        Assert.False(PlayerData.instance.onLuckyTask);
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerData.LUCKY_MULTIPLE_KEY));
        Assert.Equal(0, PlayerPrefs.GetInt(PlayerData.LUCKY_LEVELID_KEY));
        // Quitting resets the lucky multiple to 1 and the level id to 0, and sets the next lucky
        // task more than 3.5 hours ahead.
        Assert.True(PlayerData.instance.luckyTaskTime > DateTime.UtcNow.AddHours(3.5));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("StartGarage", SceneManager.GetActiveScene().name);
        // Unity's == reports the HUD as null once the scene change has destroyed it.
        Assert.True(hud == null);
        AssertNoErrors();
    }

    [Fact]
    public void RestartReloadsTheLevelButNotOnALuckyTask()
    {
        HUD hud = Race(2);
        Fill(WindowPrefab<LevelLoding>("LoadingPanel"));
        hud.OnPause();
        PlayerData.instance.onLuckyTask = true;

        // While a lucky task is running, the first reset does nothing: the time scale stays at the
        // pause's 0 and no loading starts.
        hud.OnReset();
        Assert.Equal(0f, Time.timeScale);
        Assert.False(LevelManager.instance.isLoading);

        PlayerData.instance.onLuckyTask = false;
        hud.OnReset();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(LevelManager.instance.isLoading);
        Assert.True(UIManagerT.Singleton.GetWindowActive("LoadingPanel"));
        Assert.False(UIManagerT.Singleton.GetWindowActive("LevelCanvas"));
        Assert.Equal(2, LevelManager.instance.curLevel.group);
        AssertNoErrors();
    }

    [Fact]
    public void ALevelUpPaysTheNewLevelsRewardAfterThreeSeconds()
    {
        HUD hud = Race(2);
        int gold = PlayerData.instance.gold;

        // With 2500 passed as the last argument the experience is 1000 at once, while the gold for
        // the new level is added only after the 3.1 s run.
        hud.settlement.Show(false, 0, 0f, 60f, 0, 0f, 0f, 2500f);
        Assert.Equal(1000, PlayerData.instance.playerExp);
        Assert.Equal(gold, PlayerData.instance.gold);
        Run(3.1f);

        Assert.Equal(gold + 1000, PlayerPrefs.GetInt(PlayerData.GOLD_KEY));
        Assert.Equal(1, PlayerData.instance.diamond);
        Assert.True(hud.settlement.levelupPanel.gameObject.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void ALongerEndlessRunIsARecordAndPaysDoubleRows()
    {
        HUD hud = Race(1021);
        // A best of 2 makes 2.5 a new record, saved under "BetDistanceKey".
        PlayerData.instance.bestDistance = 2f;
        int gold = PlayerData.instance.gold;

        hud.settlement.Show(false, 250, 2.5f, 60f, 3, 4f, 0f, 0f);
        Run(3f);

        Assert.Equal(2.5f, PlayerPrefs.GetFloat("BetDistanceKey"));
        Assert.True(hud.settlement.newRecord.gameObject.activeSelf);
        // The rows use the same rates as above: prize 250, 3 gives 30 and 4 gives 20, so 300 is
        // doubled to 600.
        Assert.Equal(gold + 2 * (250 + 30 + 20), PlayerData.instance.gold);
        AssertNoErrors();
    }

    [Fact]
    public void TheLuckyMultipleIsPaidAsShownAndEndsTheTask()
    {
        HUD hud = Race(4);
        PlayerData.instance.onLuckyTask = true;
        PlayerData.instance.luckyMultiple = 3;
        int gold = PlayerData.instance.gold;
        LevelInfo level = LevelManager.instance.curLevel;

        hud.settlement.Show(true, level.prize, 1f, 60f, 0, 0f, 0f, 0f);
        Run(4f);

        // With a lucky multiple of 3, a distance of 1 (100) plus the prize and the level's
        // luckyTask reward is tripled, and both the shown total and the saved gold match it.
        int total = 3 * (100 + level.prize + level.luckyTask);
        Assert.Equal(total + "", hud.settlement.txtTotalGold.text);
        Assert.Equal(gold + total, PlayerPrefs.GetInt(PlayerData.GOLD_KEY));
        Assert.False(PlayerData.instance.onLuckyTask);
        Assert.Equal(1, PlayerData.instance.luckyMultiple);
        Assert.Equal(1, PlayerData.instance.curLevel);
        AssertNoErrors();
    }

    [Fact]
    public void BoughtDoubleCoinsArePaidAsShownAfterALoss()
    {
        HUD hud = Race(2);
        PlayerData.instance.haveBuyDoubleCoin = true;
        int gold = PlayerData.instance.gold;

        hud.settlement.Show(false, 0, 1f, 60f, 2, 0f, 0f, 0f);
        Run(4f);

        // A distance of 1 gives 100 and 2 gives 20, so 120 is doubled to 240.
        Assert.Equal("240", hud.settlement.txtTotalGold.text);
        Assert.Equal(gold + 240, PlayerData.instance.gold);
        AssertNoErrors();
    }

    [Fact]
    public void AThirdWinInARowDefersTheRewardToTheDoubleRewardDialog()
    {
        HUD hud = Race(11);
        Fill(WindowPrefab<UICommonWnd>("DoubleAwardWindowPanel"));
        PlayerData.instance.UnlockLevel(12);
        PlayerData.instance.canRate = false;
        // Two wins already in a row make this win the third.
        PlayerData.instance.continuousPassLevelCount = 2;
        int gold = PlayerData.instance.gold;
        LevelInfo level = LevelManager.instance.curLevel;

        hud.settlement.Show(true, level.prize, 1f, 60f, 0, 0f, 0f, 0f);
        // The gold is unchanged when the results open, and it is paid only after the dialog
        // closes, as 100 for a distance of 1 plus the prize.
        Assert.Equal(gold, PlayerData.instance.gold);
        Run(3.1f);

        UICommonWnd dialog = UIManagerT.Singleton.ShowWindow("DoubleAwardWindowPanel").GetGameObject().GetComponent<UICommonWnd>();
        dialog.OnExit();
        Assert.Equal(gold + 100 + level.prize, PlayerData.instance.gold);
        Assert.Equal(0, PlayerData.instance.continuousPassLevelCount);
        AssertNoErrors();
    }

    [Fact]
    public void ALossAtTheLastLevelOffersASkipThatDiamondsPayOrAPurchaseStarts()
    {
        HUD hud = Race(4);
        Fill(WindowPrefab<LevelLoding>("LoadingPanel"));
        PlayerData.instance.UnlockLevel(4);

        hud.settlement.Show(false, 0, 1f, 60f, 0, 0f, 0f, 0f);
        Assert.True(hud.settlement.skipPanel.gameObject.activeSelf);
        Assert.Equal(4, PlayerData.instance.curFailedLevelGroup);
        Assert.Equal(1, PlayerData.instance.totalLevelFailedCount);

        // The default diamonds are too few, so the first skip only starts a purchase and level 5
        // stays locked.
        hud.settlement.SkipLevel();
        Assert.True(PlayerData.instance.skipBuyingDiamond);
        Assert.False(PlayerData.instance.IsUnlock(5));

        PlayerData.instance.diamond = 8;
        // With 8 diamonds the skip costs 5, unlocks level 5, writes save.dat and starts loading
        // group 5.
        hud.settlement.SkipLevel();
        Assert.Equal(3, PlayerData.instance.diamond);
        Assert.True(PlayerData.instance.IsUnlock(5));
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "save.dat")));
        Assert.Equal(5, PlayerPrefs.GetInt(PlayerData.CUR_LEVEL_KEY));
        Assert.Equal(5, LevelManager.instance.curLevel.group);
        Assert.True(LevelManager.instance.isLoading);
        AssertNoErrors();
    }

    [Fact]
    public void TheGarageButtonsLeaveForTheGarageWithTheirGuides()
    {
        HUD hud = Race(2);

        // Both guide flags and the garage flag are set before the one frame that loads
        // StartGarage.
        hud.settlement.OnGuideLucky();
        hud.settlement.GuideToGarage();
        EngineLoop.Frame(0.02f);

        Assert.True(PlayerData.instance.guideLuckyToMain);
        Assert.True(PlayerData.instance.guideToUpAttribute);
        Assert.True(PlayerData.instance.enterGarage);
        Assert.Equal("StartGarage", SceneManager.GetActiveScene().name);
        AssertNoErrors();
    }

    [Fact]
    public void NextLevelLoadsTheFollowingGroup()
    {
        HUD hud = Race(4);
        Fill(WindowPrefab<LevelLoding>("LoadingPanel"));

        // From group 4 the next level is group 5, and the LevelCanvas window closes as loading
        // starts.
        hud.settlement.GoToNextLevel();

        Assert.Equal(5, LevelManager.instance.curLevel.group);
        Assert.True(LevelManager.instance.isLoading);
        Assert.False(UIManagerT.Singleton.GetWindowActive("LevelCanvas"));
        AssertNoErrors();
    }
}
