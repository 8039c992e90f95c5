// Ride a level: from LevelManager.LoadLevel (what a level tap calls) through the scene build, the
// loading window, the countdown and the ride, to OnLevelPass or OnLevelFail. The test does Unity's
// part only: the level scene's objects, the prefabs' components, the trigger between bike and car,
// and the countdown clip's end event.
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RideTests : GameTest
{
    // The level's prefabs as the game's assets hold them.
    protected static void LevelPrefabs()
    {
        foreach (string name in new[] { "Moto01", "Moto08" })
        {
            GameObject bike = Resources.Load<GameObject>("Model/Vehicle/" + name);
            bike.AddComponent<Rigidbody>();
            GameObject hand = new GameObject("hand");
            hand.transform.SetParent(bike.transform);
            hand.AddComponent<Animator>();
            new GameObject("glove").AddComponent<SkinnedMeshRenderer>().transform.SetParent(hand.transform);
            GameObject sound = new GameObject("i4_german");
            sound.transform.SetParent(bike.transform);
            Fill(sound.AddComponent<RealisticEngineSound>());
            GameObject head = new GameObject("Head") { tag = "Head" };
            head.transform.SetParent(bike.transform);
            head.AddComponent<Rigidbody>();
            BikeControlEx control = bike.AddComponent<BikeControlEx>();
            control.handAnimation = hand.AddComponent<AnimationTools>();
            control.GearRatio = new float[0];
            Fill(control);
            control.bikeSteer.gameObject.AddComponent<MeshRenderer>();
            control.analogRpmIndicator = null;
            control.analogSpeedIndicator = null;
            Fill(bike.AddComponent<CameraControl>());
        }
        GameObject camera = Resources.Load<GameObject>("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<Animation>();
        camera.AddComponent<CameraShaker>();
        TrafficManager traffic = Resources.Load<GameObject>("TrafficManager").AddComponent<TrafficManager>();
        for (int i = 0; i < 3; i++)
        {
            traffic.trafficPrefabs.Add(CarPrefab("Model/Vehicle/Car0" + (i + 1)));
        }
        CarPrefab("Model/Vehicle/Car02");
        CarPrefab("Model/Vehicle/Car06");
        GameObject speed = Resources.Load<GameObject>("Effect/Speed");
        for (int i = 0; i < 3; i++)
        {
            new GameObject("band" + i).AddComponent<ParticleSystem>().transform.SetParent(speed.transform);
        }
        GameObject countDown = new GameObject("CountDown");
        countDown.transform.SetParent(Resources.Load<GameObject>("StartAnimationParent").transform);
        countDown.AddComponent<Animator>();
        countDown.AddComponent<AnimationTools>();
        Fill(WindowPrefab<LevelLoding>("LoadingPanel"));
        HUD hud = WindowPrefab<HUD>("LevelCanvas");
        Fill(hud, widgets: true);
        UnityEngine.Object.DestroyImmediate(hud.uiNewBiew.gameObject);
        hud.progressFlag.gameObject.AddComponent<Image>();
        hud.progressFlag = hud.progressFlag.gameObject.AddComponent<RectTransform>();
        hud.spawnPool = hud.gameObject.AddComponent<SpawnPool>();
        hud.questTipGo.AddComponent<Animator>();
        hud.questTipGo.AddComponent<AnimationTools>();
        GameObject floatText = Resources.Load<GameObject>("FloatText");
        Fill(floatText.AddComponent<UIFloatNumber>());
        hud.settlement.nextWin.gameObject.AddComponent<MultiImageButton>();
        hud.settlement.restartFail.gameObject.AddComponent<MultiImageButton>();
        hud.gameObject.AddComponent<OperationControl>();
        TouchOperationControl touch = hud.touchMode.AddComponent<TouchOperationControl>();
        Fill(touch);
        UnityEngine.Object.DestroyImmediate(touch.bikeControl.gameObject);
        touch.bikeControl = null;
        touch.tagRTran = touch.tagRTran.gameObject.AddComponent<RectTransform>();
        touch.controlRTran = touch.controlRTran.gameObject.AddComponent<RectTransform>();
        touch.tagRTran.anchoredPosition = new Vector2(500, 0);
        touch.controlRTran.anchoredPosition = new Vector2(300, 0);
        Fill(WindowPrefab<UINewBie>("NewBie_UI"), widgets: true);
    }

    protected static GameObject CarPrefab(string path)
    {
        GameObject car = Resources.Load<GameObject>(path);
        if (car.GetComponent<VehicleObject>() == null)
        {
            for (int i = 0; i < 7; i++)
            {
                new GameObject("light" + i).AddComponent<VehicleLight>().transform.SetParent(car.transform);
            }
            car.AddComponent<VehicleObject>();
        }
        return car;
    }

    // What every level scene holds that the code looks up.
    protected static void BuildScene(string scene)
    {
        Host.BuildScene(scene);
        if (scene != "StartGarage" && scene != "LoadingScene")
        {
            new GameObject("FlareCamera") { tag = "FlareCamera" };
            new GameObject("SkyCamera") { tag = "SkyCamera" }.AddComponent<Camera>();
        }
    }

    // Garage, then the level tap: LoadLevel, the scene build, the loading bar, the countdown to its
    // clip's end.
    protected static LevelInfo Ride(int group, bool newBie = false, Action<string> scene = null)
    {
        EngineLoop.SceneBuilder = BuildScene + scene;
        WindowRoot();
        StartGarage();
        LevelPrefabs();
        PlayerData.instance.newBie = newBie;
        PlayerData.instance.newBieBuyMotor = !newBie;
        LevelInfo level = LevelManager.instance.GetLevelFromGroup(group);
        LevelManager.instance.LoadLevel(level);
        Run(2.2f);
        AssertNoErrors();
        Assert.Equal(GameState.Running, GameStateManager.state);
        GameObject.Find("StartAnimationParent(Clone)").GetComponentInChildren<AnimationTools>().OnAnimationEnd();
        return level;
    }

    protected static OperationControl Controls()
    {
        return UnityEngine.Object.FindObjectOfType<OperationControl>();
    }

    // Rides until the level ends or the time is up.
    protected static void RideOn(float seconds)
    {
        for (int i = 0; i < seconds / 0.02f && GameStateManager.state != GameState.Finished; i++)
        {
            EngineLoop.Frame(0.02f);
        }
    }

    [Fact]
    public void RideALimitTimeLevelToThePass()
    {
        LevelInfo level = Ride(3);
        Controls().OnBikeGasPressed();
        RideOn(level.passTime);

        Assert.Equal(GameState.Finished, GameStateManager.state);
        Assert.True(BikeControlEx.instance.posZ >= level.distance);
        Assert.Equal(1, PlayerData.instance.comboWinCount);
        Assert.Equal(4, PlayerData.instance.GetLastUnlockLevel());
        HUD hud = UIManager.instance.hud;
        Assert.Equal("2.15", hud.txtDistance.text);
        Assert.True(LevelManager.instance.totalScore > 0);
        AssertNoErrors();
    }

    // Each level type's pass rule at full gas: LimitSpeed (speed held), Sub (both sections),
    // Overtake (cars passed close by at speed, counted from the traffic).
    [Theory]
    [InlineData(5)]
    [InlineData(2)]
    [InlineData(4)]
    public void FullGasPassesTheLevelTypesRule(int group)
    {
        LevelInfo level = Ride(group);
        Controls().OnBikeGasPressed();
        RideOn(level.passTime);

        Assert.Equal(GameState.Finished, GameStateManager.state);
        Assert.Equal(1, PlayerData.instance.comboWinCount);
        Assert.True(PlayerData.instance.IsUnlock(group + 1));
        AssertNoErrors();
    }

    [Fact]
    public void LimitSpeedFailsAtTheDistanceWhenTheSpeedWasNotHeld()
    {
        LevelInfo level = Ride(5);
        Controls().OnBikeGasPressed();
        for (int i = 0; i < level.passTime / 0.02f && GameStateManager.state != GameState.Finished; i++)
        {
            if (BikeControlEx.instance.speedKmh > level.param1 - 10)
            {
                Controls().OnBikeBrakePressed();
            }
            else
            {
                Controls().OnBikeBrakeRelease();
            }
            EngineLoop.Frame(0.02f);
        }

        Assert.True(BikeControlEx.instance.posZ >= level.distance);
        Assert.Equal(GameState.Finished, GameStateManager.state);
        Assert.Equal(0, PlayerData.instance.comboWinCount);
        Assert.False(PlayerData.instance.IsUnlock(6));
        AssertNoErrors();
    }

    // The newbie run: the tutorial steps on distance and speed, its cars, and the end flags.
    [Fact]
    public void NewbieRunEndsTheTutorial()
    {
        Ride(1, true);
        Assert.Equal(GameState.NewBie, GameStateManager.state);
        Run(0.1f);
        UINewBie newbie = UINewBie.instance;
        Assert.Equal(GameState.Running, GameStateManager.state);
        Controls().OnBikeGasPressed();
        for (int i = 0; i < 3000 && newbie._step < 3; i++)
        {
            EngineLoop.Frame(0.02f);
        }
        Assert.Equal(3, newbie._step);
        Controls().OnBikeGasRelease();
        Run(2.5f);
        Controls().OnBikeBrakePressed();
        for (int i = 0; i < 3000 && newbie._step < 5; i++)
        {
            EngineLoop.Frame(0.02f);
        }

        Assert.Equal(5, newbie._step);
        Assert.False(PlayerData.instance.newBie);
        Assert.True(PlayerData.instance.newBieBuyMotor);
        Assert.Equal(20, GameObject.FindObjectsOfType<VehicleObject>().Max(v => v._targetSpeed));
        // The traffic count is that of the cars on the road, the tutorial's among them.
        Controls().OnBikeGasPressed();
        RideOn(30f);
        Assert.Equal(GameObject.FindObjectsOfType<VehicleObject>().Count(v => v.enabled && v.gameObject.activeInHierarchy), TrafficManager.Instance.activeTrafficVehicleCount);
        AssertNoErrors();
    }

    // A Gold level: the scene's RepeatSpawner lays pooled coins ahead; riding through one (the
    // physics trigger) pays it into the run's gold, the HUD and the level's prize, and the coin
    // goes back to its pool.
    [Fact]
    public void GoldLevelCollectsCoinsAndPaysThem()
    {
        GameObject coinPrefab = Resources.Load<GameObject>("Coin");
        coinPrefab.tag = "Coin";
        coinPrefab.AddComponent<Collider>();
        coinPrefab.AddComponent<CoinObject>();
        Action<string> build = scene =>
        {
            if (scene.EndsWith("_Noon"))
            {
                RepeatSpawner spawner = new GameObject("Coins").AddComponent<RepeatSpawner>();
                spawner.spawnPool = spawner.gameObject.AddComponent<SpawnPool>();
                spawner.prefabName = "Coin";
            }
        };
        LevelInfo level = Ride(1001, false, build);
        Controls().OnBikeGasPressed();
        CoinObject coin = null;
        for (int i = 0; i < 3000 && coin == null; i++)
        {
            EngineLoop.Frame(0.02f);
            coin = UnityEngine.Object.FindObjectOfType<CoinObject>();
            coin = coin != null && coin.transform.position.z <= BikeControlEx.instance.posZ ? coin : null;
        }
        BikeControlEx.instance.gameObject.SendMessage("OnTriggerEnter", coin.GetComponent<Collider>(), SendMessageOptions.RequireReceiver);
        EngineLoop.Frame(0.02f);

        Assert.Equal(1, LevelManager.instance.goldCollection);
        Assert.False(coin.gameObject.activeSelf);
        Assert.Equal("1", UIManager.instance.hud.txtGold.text);
        RideOn(level.passTime);
        Assert.Equal(GameState.Finished, GameStateManager.state);
        Assert.Equal(1, PlayerData.instance.comboWinCount);
        Assert.Equal("1", UIManager.instance.hud.settlement.txtMissionGold.text);
        AssertNoErrors();
    }

    // Traffic from a single car prefab: the pool's one free car is found and spawned ahead.
    [Fact]
    public void TrafficSpawnsFromASingleCarPrefab()
    {
        GameObject prefab = Resources.Load<GameObject>("TrafficManager");
        EngineLoop.SceneBuilder = BuildScene;
        WindowRoot();
        StartGarage();
        LevelPrefabs();
        prefab.GetComponent<TrafficManager>().trafficPrefabs.RemoveRange(1, 2);
        PlayerData.instance.newBie = false;
        PlayerData.instance.newBieBuyMotor = true;
        LevelManager.instance.LoadLevel(LevelManager.instance.GetLevelFromGroup(3));
        Run(2.2f);
        GameObject.Find("StartAnimationParent(Clone)").GetComponentInChildren<AnimationTools>().OnAnimationEnd();
        Run(0.1f);

        Assert.Equal(1, TrafficManager.Instance.activeTrafficVehicleCount);
        VehicleObject car = UnityEngine.Object.FindObjectOfType<VehicleObject>();
        Assert.True(car.isActive);
        Assert.True(car.posZ > BikeControlEx.instance.posZ + 200);
        AssertNoErrors();
    }

    // The last level's finish on the scene's road (RoadSpawner and its DestinationSpawner): with no
    // next group the flag still goes up at the finish, and the ride ends in a pass.
    [Fact]
    public void LastLevelPutsUpTheFinishFlagAndPasses()
    {
        Resources.Load<GameObject>("Model/Map/Destination").AddComponent<MeshRenderer>();
        Action<string> build = scene =>
        {
            if (scene != "Mountain_Night")
            {
                return;
            }
            GameObject road = new GameObject("Road");
            road.SetActive(false);
            road.AddComponent<SpawnPool>();
            road.AddComponent<RoadSpawner>().groundTrans = "Model/Map/Road";
            road.SetActive(true);
        };
        LevelInfo level = Ride(50, false, build);
        Controls().OnBikeGasPressed();
        RideOn(level.passTime);

        Assert.Equal(GameState.Finished, GameStateManager.state);
        Assert.True(PlayerData.instance.IsUnlock(51));
        Assert.Equal(level.distance - 5, GameObject.Find("Destination(Clone)").transform.position.z);
        AssertNoErrors();
    }
    // Rides at full gas until the bike is over 100 km/h, the speed an overtake needs.
    protected static void UpToSpeed()
    {
        Controls().OnBikeGasPressed();
        for (int i = 0; i < 1500 && BikeControlEx.instance.speedKmh < 110; i++)
        {
            EngineLoop.Frame(0.02f);
        }
    }

    // A pooled traffic car the bike has just passed close by: the host puts one it has not passed
    // yet beside the bike, just behind it.
    protected static void PassACar(List<VehicleObject> passed)
    {
        BikeControlEx bike = BikeControlEx.instance;
        VehicleObject car = null;
        for (int i = 0; i < 500 && car == null; i++)
        {
            EngineLoop.Frame(0.02f);
            passed.RemoveAll(v => !v.isActive);
            car = UnityEngine.Object.FindObjectsOfType<VehicleObject>().FirstOrDefault(v => v.isActive && !passed.Contains(v) && v.posZ > bike.posZ + 50);
        }
        passed.Add(car);
        car.transform.position = new Vector3(bike.posX + 3, car.transform.position.y, bike.posZ - 2.2f);
        Run(0.1f);
    }

    // ComboOvertake (group 7, three in a row): passes more than 5 s apart break the combo; three
    // within it pass the level.
    [Fact]
    public void ComboOvertakeNeedsThePassesInARow()
    {
        UnityEngine.Random.InitState(7);
        Ride(7);
        UpToSpeed();
        HUD hud = UIManager.instance.hud;
        hud.settlement.contentPanel.AddComponent<Animation>();
        var passed = new List<VehicleObject>();
        PassACar(passed);
        PassACar(passed);
        Assert.Equal(2, hud._overtakeCarCount);
        Controls().OnBikeGasRelease();
        Controls().OnBikeBrakePressed();
        Run(5.5f);
        Controls().OnBikeBrakeRelease();
        Assert.Equal(0, hud._overtakeCarCount);
        Assert.Equal(GameState.Running, GameStateManager.state);
        UpToSpeed();
        PassACar(passed);
        PassACar(passed);
        PassACar(passed);

        Assert.Equal(GameState.Finished, GameStateManager.state);
        Assert.Equal(5, hud._totalOverTakeNum);
        Assert.Equal(5, PlayerData.instance.totalOvertake);
        Assert.True(PlayerData.instance.IsUnlock(8));
        AssertNoErrors();
    }
    // TimeTrial (group 1011): no distance to reach; the ride runs until the time, which overtakes
    // add to, is up, then fails.
    [Fact]
    public void TimeTrialRunsUntilTheTimeIsUp()
    {
        LevelInfo level = Ride(1011);
        Controls().OnBikeGasPressed();
        RideOn(level.passTime - 1);
        Assert.Equal(GameState.Running, GameStateManager.state);
        RideOn(60);
        Run(0.1f);

        Assert.Equal(GameState.Finished, GameStateManager.state);
        Assert.True(LevelManager.instance.time <= 0);
        Assert.True(UIManager.instance.hud.gameOverPanel.gameObject.activeSelf);
        Assert.False(PlayerData.instance.IsUnlock(1012));
        AssertNoErrors();
    }

    // Endless (group 1021): the time running out ends nothing; a crash ends the ride at once, with
    // no revive after the crash as other levels have.
    [Fact]
    public void EndlessRunsUntilACrash()
    {
        Action<string> build = scene =>
        {
            HUD prefab = WindowPrefab<HUD>("LevelCanvas");
            if (prefab.distanceGO != null && prefab.distanceGO.GetComponent<RectTransform>() == null)
            {
                prefab.distanceGO.AddComponent<RectTransform>();
                prefab.remainTimeGO.AddComponent<RectTransform>();
            }
        };
        LevelInfo level = Ride(1021, false, build);
        Controls().OnBikeGasPressed();
        RideOn(level.passTime + 2);
        Assert.Equal(GameState.Running, GameStateManager.state);
        BikeControlEx bike = BikeControlEx.instance;
        VehicleObject car = UnityEngine.Object.FindObjectsOfType<VehicleObject>().First(v => v.isActive);
        car.transform.position = new Vector3(bike.posX, car.transform.position.y, bike.posZ + 6);
        bike.gameObject.SendMessage("OnTriggerEnter", car.gameObject.AddComponent<Collider>(), SendMessageOptions.RequireReceiver);
        Run(4f);

        Assert.True(bike.crash);
        Assert.Equal(GameState.Finished, GameStateManager.state);
        Assert.True(UIManager.instance.hud.gameOverPanel.gameObject.activeSelf);
        AssertNoErrors();
    }
    // The controls: in Touch mode a held touch right or left of the control steers the bike that
    // way (TouchOperationControl, from its pointer down to its pointer up); switched to GSensor in
    // the settings, the device's tilt steers it (OperationControl).
    [Fact]
    public void TouchAndTiltSteerTheBike()
    {
        GameStateManager.controllerType = ControllerType.Touch;
        try
        {
            Ride(3);
            BikeControlEx bike = BikeControlEx.instance;
            TouchOperationControl touch = UnityEngine.Object.FindObjectOfType<TouchOperationControl>();
            Assert.True(touch.gameObject.activeInHierarchy);
            Controls().OnBikeGasPressed();
            Run(1f);
            float x = bike.posX;
            touch.PlayerStartMove();
            Input.SetTouches(new Touch { position = new Vector2(1000, 100), phase = TouchPhase.Began });
            Run(0.2f);
            Assert.Equal(1, bike.steerAmount, 2);
            Assert.True(bike.posX > x + 0.5f);
            touch.PlayerEndMove();
            Run(0.5f);
            Assert.Equal(0, bike.steerAmount, 2);
            x = bike.posX;
            touch.PlayerStartMove();
            Input.SetTouches(new Touch { position = new Vector2(50, 100), phase = TouchPhase.Moved });
            Run(0.2f);
            Assert.True(bike.steerAmount < -0.5f);
            Assert.True(bike.posX < x - 0.5f);
            // The finger lifts before the pointer-up: the steering eases back to zero.
            Input.SetTouches();
            Run(0.5f);
            Assert.Equal(0, bike.steerAmount, 2);
            touch.PlayerEndMove();

            GameStateManager.controllerType = ControllerType.GSensor;
            Assert.False(touch.gameObject.activeInHierarchy);
            Input.SetAcceleration(new Vector3(0.3f, 0, 0));
            x = bike.posX;
            Run(0.4f);
            Assert.Equal(1, bike.steerAmount, 2);
            Assert.True(bike.posX > x + 0.5f);
            Input.SetAcceleration(Vector3.zero);
            Run(0.3f);
            Assert.Equal(0, bike.steerAmount, 2);
            Assert.Equal(GameState.Running, GameStateManager.state);
            AssertNoErrors();
        }
        finally
        {
            Input.ResetState();
            GameStateManager.controllerType = ControllerType.GSensor;
        }
    }

    // An active traffic car of the given direction, put by the host (the trigger's position) at dz
    // from the bike, 2 to its right.
    protected static VehicleObject CarAt(bool oncoming, float dz)
    {
        BikeControlEx bike = BikeControlEx.instance;
        VehicleObject car = null;
        for (int i = 0; i < 1500 && car == null; i++)
        {
            EngineLoop.Frame(0.02f);
            car = UnityEngine.Object.FindObjectsOfType<VehicleObject>().FirstOrDefault(v => v.isActive && v.isOnOppositeLane == oncoming);
        }
        car.transform.position = new Vector3(bike.posX + 2, car.transform.position.y, bike.posZ + dz);
        return car;
    }

    protected static void Touch(VehicleObject car)
    {
        Collider collider = car.GetComponent<Collider>() ?? car.gameObject.AddComponent<Collider>();
        BikeControlEx.instance.gameObject.SendMessage("OnTriggerEnter", collider, SendMessageOptions.RequireReceiver);
    }

    // The bike's contacts with traffic on a two-way level (group 8), at the coasting speed: a car
    // alongside is a bump (the bike drops to its speed less 4 km/h), a car already behind is taken
    // off the road, and an oncoming car is a crash whatever the speed.
    [Fact]
    public void CarContactsBumpPassOrCrash()
    {
        Ride(8);
        BikeControlEx bike = BikeControlEx.instance;
        VehicleObject car = CarAt(false, 1);
        float speed = car.curSpeed;
        Touch(car);
        Assert.Equal(speed - 4 * GlobalConfig.oneOverMsToKmhFactor, bike.moveSpeed, 3);
        Assert.True(car.hasBeenHit);
        Run(0.6f);
        Assert.False(bike.crash);
        Assert.Equal(GameState.Running, GameStateManager.state);

        car = CarAt(false, -5);
        speed = bike.moveSpeed;
        Touch(car);
        Assert.False(car.isActive);
        Assert.Equal(speed, bike.moveSpeed);
        Assert.False(bike.crash);

        Touch(CarAt(true, 5));
        Run(0.1f);
        Assert.True(bike.crash);
        Assert.Equal(GameState.Finished, GameStateManager.state);
        Assert.Equal(1, PlayerData.instance.totalCrash);
        AssertNoErrors();
    }

    // The road border (GlobalConfig's): steered hard into it below the crash speed, the bike scrapes
    // along it, held inside, and rides on; above the crash speed, reaching it is a crash.
    [Fact]
    public void RoadBorderHoldsTheBikeOrCrashesIt()
    {
        try
        {
            Ride(3);
            BikeControlEx bike = BikeControlEx.instance;
            Input.SetAcceleration(new Vector3(0.3f, 0, 0));
            float maxX = float.MinValue;
            for (int i = 0; i < 150; i++)
            {
                EngineLoop.Frame(0.02f);
                maxX = Math.Max(maxX, bike.posX);
            }
            Assert.True(bike.posX > GlobalConfig.RIGHT_BORDER_TERRAIN - 0.5f);
            Assert.True(maxX < GlobalConfig.RIGHT_BORDER_TERRAIN + 0.5f);
            Assert.False(bike.crash);
            Assert.Equal(GameState.Running, GameStateManager.state);

            Input.SetAcceleration(new Vector3(-0.3f, 0, 0));
            Run(0.5f);
            Input.SetAcceleration(Vector3.zero);
            UpToSpeed();
            Assert.False(bike.crash);
            Input.SetAcceleration(new Vector3(-0.3f, 0, 0));
            Run(3f);
            Assert.True(bike.crash);
            Assert.Equal(GameState.Finished, GameStateManager.state);
            AssertNoErrors();
        }
        finally
        {
            Input.ResetState();
        }
    }

    // The HUD's counters on a two-way level (group 8): the time above 100 km/h, the time in the
    // oncoming lanes (x < 0; the HUD shows the current stay, the total keeps them all), the score
    // and the progress cursor; at the pass the results show the totals they pay from.
    [Fact]
    public void HudCountsSpeedAndOppositeLaneTime()
    {
        try
        {
            LevelInfo level = Ride(8);
            BikeControlEx bike = BikeControlEx.instance;
            LevelManager manager = LevelManager.instance;
            HUD hud = UIManager.instance.hud;
            hud.endFlag.anchoredPosition = new Vector2(349, 0);
            UpToSpeed();
            float speedTime = manager._totalSpeedTime;
            Run(1f);
            Assert.Equal(1, manager._totalSpeedTime - speedTime, 1);
            Assert.True(float.Parse(hud.txtSpeedTime.text) >= 1);
            Assert.Equal(0, manager._totalOppositeDirectionTime);
            Assert.Equal("0", hud.txtOpposingTime.text);

            Input.SetAcceleration(new Vector3(-0.3f, 0, 0));
            for (int i = 0; i < 500 && bike.posX > -2; i++)
            {
                EngineLoop.Frame(0.02f);
            }
            Input.SetAcceleration(Vector3.zero);
            float opposite = manager._totalOppositeDirectionTime;
            Run(1f);
            Assert.Equal(1, manager._totalOppositeDirectionTime - opposite, 1);
            Assert.Equal(Math.Round(manager._totalOppositeDirectionTime, 1) + "", hud.txtOpposingTime.text);
            opposite = manager._totalOppositeDirectionTime;
            Input.SetAcceleration(new Vector3(0.3f, 0, 0));
            for (int i = 0; i < 500 && bike.posX < 1; i++)
            {
                EngineLoop.Frame(0.02f);
            }
            Input.SetAcceleration(Vector3.zero);
            Run(0.1f);
            Assert.Equal("0", hud.txtOpposingTime.text);
            Assert.True(manager._totalOppositeDirectionTime >= opposite);
            float cursor = -349 + bike.posZ / level.distance * 698;
            Assert.InRange(hud.cursor.anchoredPosition.x, cursor - 1, cursor + 1);

            RideOn(level.passTime);
            Assert.Equal(GameState.Finished, GameStateManager.state);
            Assert.Equal(Math.Round(manager._totalSpeedTime, 1) + " s", hud.settlement.txtHighSpeed.text);
            Assert.Equal(Math.Round(manager._totalOppositeDirectionTime, 1) + " s", hud.settlement.txtOpposite.text);
            Assert.Equal((int)manager.totalScore + "", hud.settlement.txtScore.text);
            AssertNoErrors();
        }
        finally
        {
            Input.ResetState();
        }
    }
}
