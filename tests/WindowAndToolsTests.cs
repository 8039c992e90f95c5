// Login screen, window framework (tweens, blur, click-to-back), effect pools, floating numbers, menu
// widgets, reflection probes and debug tools, each from the entry point its caller uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ClientCore;
using Cubemapper;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests that drive each game component through the entry point its caller uses and then check the
/// objects, scene and saved data it leaves behind. The constructor runs before every test and
/// clears input, and each test ends by calling AssertNoErrors. Four helpers carry the shared work.
/// CaptureLog records console output with the game's log switched on. Press simulates one key press
/// over two frames. ReloadPlayerData forces PlayerData to be read again, and FloatNumbers builds
/// the floating-number prefab and its manager.
/// </summary>
public class WindowAndToolsTests : GameTest
{
    public WindowAndToolsTests()
    {
        // xUnit builds a new instance of the class for every test, so this reset runs before each
        // one and a key left down by an earlier test cannot reach the next.
        Input.ResetState();
    }

    // Runs the action with the game's log switched on and returns what it wrote.
    protected static string CaptureLog(Action action)
    {
        // The current writer is saved so the finally block can put it back even when the action
        // throws. Otherwise later tests would keep writing into a discarded StringWriter.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // GAME_LOG is set only for the length of the action. Setting it to null in the finally
        // block deletes the variable again, so logging stays off in other tests.
        Environment.SetEnvironmentVariable("GAME_LOG", "1");
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
            Environment.SetEnvironmentVariable("GAME_LOG", null);
        }
        // The result is everything written to Console.Out while the action ran, including lines
        // written before it threw.
        return log.ToString();
    }

    // Presses and releases a key over one frame, as the device would.
    protected static void Press(KeyCode key)
    {
        // The key stays down for a full 0.02-second frame so components polling input in that
        // frame see it pressed. The release frame then returns input to idle, so two calls in a
        // row count as two separate presses.
        Input.SetKey(key, true);
        EngineLoop.Frame(0.02f);
        Input.SetKey(key, false);
        EngineLoop.Frame(0.02f);
    }

    // A restart of the game's data: PlayerData is read again from PlayerPrefs and save.dat.
    protected static PlayerData ReloadPlayerData()
    {
        // Clearing the private static _instance makes the next PlayerData.instance build a fresh
        // object, as a restart would. If the field were renamed, GetField would return null and
        // SetValue would throw a NullReferenceException.
        typeof(PlayerData).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        return PlayerData.instance;
    }

    // The prefab "FloatText" as it holds its number, and the HUD's manager of floating numbers.
    protected static UIFloatNumberManager FloatNumbers()
    {
        // Components are added to the loaded prefab itself and the number's txtContent and
        // rectTrans fields are wired to them. Instances later taken from it therefore come with
        // their text and rect already set.
        GameObject prefab = Resources.Load<GameObject>("FloatText");
        RectTransform rect = prefab.AddComponent<RectTransform>();
        UIFloatNumber number = prefab.AddComponent<UIFloatNumber>();
        number.txtContent = prefab.AddComponent<Text>();
        number.rectTrans = rect;
        UIFloatNumberManager manager = new GameObject("FloatNumbers").AddComponent<UIFloatNumberManager>();
        // One frame lets the new manager run its start-up before a test calls ShowDamage.
        EngineLoop.Frame(0.02f);
        return manager;
    }

    [Fact]
    public void LoginScreenReportsTheRefusedSignInSharesTheScreenAndPlaysIntoTheGarage()
    {
        // The screen stays inactive while it is built, so LoginGame's Awake and OnEnable only run
        // at activation, after img has been assigned.
        GameObject screen = new GameObject("LoginGame");
        screen.SetActive(false);
        RawImage preview = new GameObject("Preview").AddComponent<RawImage>();
        preview.transform.SetParent(screen.transform);
        LoginGame login = screen.AddComponent<LoginGame>();
        login.img = preview;
        screen.SetActive(true);
        Assert.False(preview.gameObject.activeSelf);

        // The sign-in button is expected to refuse and write its refusal line to the game log.
        string log = CaptureLog(login.OnClickFBLoginBtn);
        Assert.Contains("============Facebook sign-in is not available.", log);

        // Sharing hides the preview at once and only shows it on the next frame. By then it holds
        // a screen-sized Texture2D, checked against Screen.width and Screen.height.
        login.OnClickShare();
        Assert.False(preview.gameObject.activeSelf);
        EngineLoop.Frame(0.02f);
        Assert.True(preview.gameObject.activeSelf);
        Texture2D shot = Assert.IsType<Texture2D>(preview.texture);
        Assert.Equal(Screen.width, shot.width);
        Assert.Equal(Screen.height, shot.height);

        // Playing loads the StartGarage scene within one frame. The login screen object is
        // destroyed while the Global object survives the scene change.
        login.OnClickPlayBtn();
        EngineLoop.Frame(0.02f);
        Assert.Equal("StartGarage", SceneManager.GetActiveScene().name);
        Assert.True(screen == null);
        Assert.NotNull(GameObject.Find("Global"));
        AssertNoErrors();
    }

    [Fact]
    public void WindowShownFromAnotherTweensInBlurredAndClickToBackDestroysItAndBringsTheOtherBack()
    {
        // The window looks these objects up by their tags, so the tags must match exactly for the
        // blur camera and highlight canvas to be found.
        GameObject camera = new GameObject("HighLightCamera");
        camera.tag = "highLightCamera";
        camera.AddComponent<Camera>();
        GameObject highlight = new GameObject("HighLightCanvas");
        highlight.tag = "highLightCanvas";
        WindowRoot root = WindowRoot();
        WindowPrefab<UICommonWnd>("CommonWindowPanel");
        WWindowDestroy prefab = WindowPrefab<WWindowDestroy>("CountDown");
        prefab.gameObject.layer = 5;
        UITweenerT tween = prefab.gameObject.AddComponent<UITweenerT>();
        tween.duration = 0.5f;
        // The null entry checks that a missing tweener in the list is skipped rather than raising
        // an error.
        prefab.showTweeners = new[] { tween, null };
        prefab.showBlur = true;
        prefab.clickToBack = true;
        prefab.destroyCondition = WWindow.DestroyCondition.Immediate;

        WPanelInterface common = UIManagerT.Singleton.ShowWindow("CommonWindowPanel");
        // Passing common as the caller hides it while CountDown is shown. CountDown is reparented
        // under the highlight canvas and moved from layer 5 to layer 15, while common stays under
        // the window root.
        WWindow countDown = (WWindow)UIManagerT.Singleton.ShowWindow("CountDown", common);
        GameObject window = countDown.gameObject;
        bool shown = false;
        bool hidden = false;
        countDown.onTweenShowEnd = new EventDelegate(() => shown = true);
        countDown.onHideFinished.Add(new EventDelegate(() => hidden = true));

        Assert.False(common.GetGameObject().activeSelf);
        Assert.True(window.activeSelf);
        Assert.Same(root.transform, common.GetGameObject().transform.parent);
        Assert.Same(highlight.transform, window.transform.parent);
        Assert.Equal(15, window.layer);
        // Showing a blurred window switches the camera effect's blur on and adds PreBlurOnce to
        // the tagged camera.
        Assert.True(UICameraEffect.Singleton.IsBulrEnable());
        Assert.NotNull(camera.GetComponent<PreBlurOnce>());
        // The show tween lasts 0.5 seconds. After 0.3 seconds onTweenShowEnd has not fired, and
        // after 0.6 seconds in total it has.
        Run(0.3f);
        Assert.False(shown);
        Run(0.3f);
        Assert.True(shown);

        // A click whose pointerEnter is the window itself counts as back. The calling window is
        // shown again at once, while CountDown only starts hiding and still exists.
        countDown.OnPointerClick(new PointerEventData { pointerEnter = window });
        Assert.True(common.GetGameObject().activeSelf);
        Assert.True(countDown.Hiding);
        Assert.True(window != null);
        // Once the 0.5-second hide has run, onHideFinished has fired and the Immediate condition
        // has destroyed the window. It is also unregistered and the blur is off again.
        Run(0.6f);
        Assert.True(hidden);
        Assert.True(window == null);
        Assert.Null(UIManagerT.Singleton.GetWindow("CountDown"));
        Assert.True(UIManagerT.Singleton.GetWindowActive("CommonWindowPanel"));
        Assert.False(UICameraEffect.Singleton.IsBulrEnable());
        AssertNoErrors();
    }

    [Fact]
    public void ClickOnAChildOrWithoutClickToBackKeepsTheWindowAndDontKeepsItHidden()
    {
        WindowRoot();
        WWindowDestroy prefab = WindowPrefab<WWindowDestroy>("CountDown");
        prefab.clickToBack = true;
        // Only a null show tweener is given, so hiding has no tween to wait for.
        prefab.showTweeners = new UITweenerT[] { null };
        GameObject child = new GameObject("Label");
        child.transform.SetParent(prefab.transform);

        WWindow window = (WWindow)UIManagerT.Singleton.ShowWindow("CountDown");
        // The click lands on the window's child, not the window, so it is not taken as back.
        window.OnPointerClick(new PointerEventData { pointerEnter = window.transform.GetChild(0).gameObject });
        Assert.True(window.gameObject.activeSelf);

        // With clickToBack off, even a click on the window itself leaves it open.
        window.clickToBack = false;
        window.OnPointerClick(new PointerEventData { pointerEnter = window.gameObject });
        Assert.True(window.gameObject.activeSelf);

        // Destroy condition Dont: back hides the window at once (no Once tweener) and keeps it registered.
        window.clickToBack = true;
        window.OnPointerClick(new PointerEventData { pointerEnter = window.gameObject });
        EngineLoop.Frame(0.02f);
        Assert.False(window.gameObject.activeSelf);
        Assert.Same(window, UIManagerT.Singleton.GetWindow("CountDown"));
        Assert.False(UIManagerT.Singleton.GetWindowActive("CountDown"));
        // Showing the kept window again returns the same instance and reactivates it.
        Assert.Same(window, UIManagerT.Singleton.ShowWindow("CountDown"));
        Assert.True(window.gameObject.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void EffectsSpawnFromTheirPoolsOnceTheRootStartsAndDespawnedOnesAreReused()
    {
        WindowRoot();
        // The ParticleSystem is added to the resource prefab, so every copy spawned from the pool
        // carries one.
        Resources.Load<GameObject>("Prefabs/Effects/levelUPeffectParent").AddComponent<ParticleSystem>();
        PrefabPoolManager pools = TSingleton<PrefabPoolManager>.Singleton;

        GameObject first = pools.SpawnObject("levelUPeffectParent", PREFAB_TYPE.EFFECT);
        // The spawned copy keeps the plain prefab name, with no suffix, and is active in the
        // hierarchy.
        Assert.Equal("levelUPeffectParent", first.name);
        Assert.True(first.activeInHierarchy);

        // GaragePanel destroys its effect itself before it spawns the next one.
        UnityEngine.Object.Destroy(first);
        EngineLoop.Frame(0.02f);
        GameObject second = pools.SpawnObject("levelUPeffectParent", PREFAB_TYPE.EFFECT);
        // A pooled object destroyed from outside is not handed out again. The next spawn gives a
        // live, active copy.
        Assert.True(first == null);
        Assert.True(second != null && second.activeSelf);

        ParticleSystem particles = second.GetComponent<ParticleSystem>();
        particles.Play();
        // Despawning deactivates the object and stops its particles, and the next spawn of the
        // same name returns that exact instance.
        pools.DespawnObject(second, PREFAB_TYPE.EFFECT);
        Assert.False(second.activeSelf);
        Assert.False(particles.isPlaying);
        Assert.Same(second, pools.SpawnObject("levelUPeffectParent", PREFAB_TYPE.EFFECT));
        Assert.True(second.activeSelf);

        // A different name draws from its own pool, so it never gets the levelUPeffectParent
        // instance.
        GameObject coins = pools.SpawnObject("EffectCanvas", PREFAB_TYPE.EFFECT);
        Assert.Equal("EffectCanvas", coins.name);
        Assert.NotSame(second, coins);

        // An object no pool knows is destroyed on despawn.
        GameObject stray = new GameObject("Stray");
        pools.DespawnObject(stray, PREFAB_TYPE.EFFECT);
        EngineLoop.Frame(0.02f);
        Assert.True(stray == null);
        AssertNoErrors();
    }

    [Fact]
    public void FloatingNumberShowsItsTextRisesFadesAndGoesBackToTheCache()
    {
        UIFloatNumberManager manager = FloatNumbers();

        // The number appears at the given local position with full alpha and the given text.
        manager.ShowDamage(new Vector3(10f, 20f, 0f), "+300");
        UIFloatNumber number = manager.GetComponentInChildren<UIFloatNumber>();
        Assert.Equal("+300", number.txtContent.text);
        Assert.Equal(new Vector3(10f, 20f, 0f), number.transform.localPosition);
        Assert.Equal(1f, number.txtContent.color.a);

        // After 1.1 seconds the number has risen from y 20 to y 120, a rise of 100, and faded to
        // alpha 0. It is then deactivated and moved out from under the manager into the cache.
        Run(1.1f);
        Assert.False(number.gameObject.activeSelf);
        Assert.NotSame(manager.transform, number.transform.parent);
        Assert.Equal(120f, number.transform.localPosition.y, 3);
        Assert.Equal(0f, number.txtContent.color.a, 3);
        AssertNoErrors();
    }

    [Fact]
    public void ASixthFloatingNumberInFlightIsCreatedAndAllGoBackToTheCache()
    {
        UIFloatNumberManager manager = FloatNumbers();

        // All six are still in flight at once, so the cache cannot supply them and six distinct
        // instances exist.
        for (int i = 0; i < 6; i++)
        {
            manager.ShowDamage(Vector3.zero, "+" + i);
        }
        UIFloatNumber[] numbers = manager.GetComponentsInChildren<UIFloatNumber>();
        Assert.Equal(6, numbers.Length);
        Assert.Equal(6, new HashSet<UIFloatNumber>(numbers).Count);

        // After their flight all six have left the manager and are inactive. The next ShowDamage
        // reuses one of them instead of creating a seventh.
        Run(1.1f);
        Assert.Empty(manager.GetComponentsInChildren<UIFloatNumber>());
        Assert.All(numbers, n => Assert.False(n.gameObject.activeSelf));
        manager.ShowDamage(Vector3.zero, "+7");
        Assert.Contains(manager.GetComponentInChildren<UIFloatNumber>(), numbers);
        AssertNoErrors();
    }

    [Fact]
    public void MenuPanelsSlideOutAndInFadeAndDim()
    {
        UITweener tweener = new GameObject("ModePanel").AddComponent<UITweener>();
        tweener.screenOrientation = ScreenOrientation.Left;
        UIMover mover = new GameObject("PlayButton").AddComponent<UIMover>();
        mover.screenOrientation = ScreenOrientation.Bottom;
        // startOutside with isInside false makes the mover begin off its rest position. After the
        // first frame it sits 200 units below, at (0, -200, 0), in state Outside.
        mover.startOutside = true;
        mover.isInside = false;
        GameObject fadeObject = new GameObject("CommonBackground");
        fadeObject.SetActive(false);
        UIImageFade fade = fadeObject.AddComponent<UIImageFade>();
        fade.image = fadeObject.AddComponent<Image>();
        Image dimImage = new GameObject("Dim").AddComponent<Image>();
        dimImage.color = new Color(0f, 0f, 0f, 0f);
        UIBackground dim = dimImage.gameObject.AddComponent<UIBackground>();
        EngineLoop.Frame(0.02f);
        Assert.Equal(new Vector3(0f, -200f, 0f), mover.transform.localPosition);
        Assert.Equal(MenuItemMoveState.Outside, mover.state);

        // MoveOut on a Left tweener slides it to x -1500 and deactivates it within 0.5 seconds.
        // Setting isInside brings the mover back to zero, the fade reaches alpha 1 and the dim
        // reaches alpha 0.8.
        tweener.MoveOut();
        mover.isInside = true;
        fade.Show();
        dim.isActive = true;
        Run(0.5f);
        Assert.Equal(new Vector3(-1500f, 0f, 0f), tweener.transform.localPosition);
        Assert.False(tweener.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, mover.transform.localPosition);
        Assert.Equal(MenuItemMoveState.Inside, mover.state);
        Assert.True(fadeObject.activeSelf);
        Assert.Equal(1f, fade.image.color.a, 3);
        Assert.Equal(0.8f, dimImage.color.a, 3);
        Assert.True(dimImage.enabled);

        // Reversing everything restores the start. The tweener is active at zero, the mover is 200
        // below, the fade object is inactive, and the dim image is at exactly alpha 0 and
        // disabled.
        tweener.MoveIn();
        mover.isInside = false;
        fade.Hide();
        dim.isActive = false;
        Run(0.5f);
        Assert.True(tweener.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, tweener.transform.localPosition);
        Assert.Equal(new Vector3(0f, -200f, 0f), mover.transform.localPosition);
        Assert.False(fadeObject.activeSelf);
        Assert.Equal(0f, fade.image.color.a, 3);
        Assert.Equal(0f, dimImage.color.a);
        Assert.False(dimImage.enabled);
        AssertNoErrors();
    }

    [Fact]
    public void ResultEffectsScaleShakeSpreadBlinkAndTint()
    {
        GameObject record = new GameObject("NewRecord");
        record.AddComponent<CanvasGroup>().alpha = 0f;
        UIScaler scaler = record.AddComponent<UIScaler>();
        UIShaker shaker = new GameObject("Frame").AddComponent<UIShaker>();
        scaler.shaker = shaker;
        GameObject spreadObject = new GameObject("Spread");
        spreadObject.transform.localScale = Vector3.zero;
        spreadObject.AddComponent<UISpread>().animationDuration = 0.5f;
        Image arrow = new GameObject("Arrow").AddComponent<Image>();
        arrow.gameObject.AddComponent<GameObjectBlink>().target = arrow;
        // The blink turns the arrow off in the first frame and back on within 0.14 seconds.
        EngineLoop.Frame(0.02f);
        Assert.False(arrow.enabled);
        Run(0.14f);
        Assert.True(arrow.enabled);

        // ScaleToBig grows the record to scale 3 and raises its CanvasGroup alpha to 1 within 0.34
        // seconds, and shakes the linked shaker away from the origin.
        scaler.ScaleToBig(0f, false, AlphaTweenType.ToOne);
        Run(0.34f);
        Assert.Equal(new Vector3(3f, 3f, 3f), record.transform.localScale);
        Assert.Equal(1f, record.GetComponent<CanvasGroup>().alpha, 3);
        Assert.NotEqual(Vector3.zero, shaker.transform.position);

        // ScaleToSmall with true returns the scale to 1 and fades alpha to 0, then parks the
        // record at (5000, 5000, 0). The spread has grown from zero to full scale by now.
        scaler.ScaleToSmall(0f, true, AlphaTweenType.ToZero);
        Run(0.34f);
        Assert.Equal(Vector3.one, record.transform.localScale);
        Assert.Equal(0f, record.GetComponent<CanvasGroup>().alpha, 3);
        Assert.Equal(new Vector3(5000f, 5000f, 0f), record.transform.localPosition);
        Assert.Equal(Vector3.one, spreadObject.transform.localScale);

        Image title = new GameObject("Title").AddComponent<Image>();
        Gradient gradient = title.gameObject.AddComponent<Gradient>();
        VertexHelper mesh = new VertexHelper();
        Color32 white = new Color32(255, 255, 255, 255);
        mesh.AddUIVertexTriangleStream(new List<UIVertex>
        {
            new UIVertex { position = new Vector3(0f, 0f, 0f), color = white },
            new UIVertex { position = new Vector3(0f, 10f, 0f), color = white },
            new UIVertex { position = new Vector3(10f, 10f, 0f), color = white },
            new UIVertex { position = new Vector3(10f, 10f, 0f), color = white },
            new UIVertex { position = new Vector3(10f, 0f, 0f), color = new Color32(255, 255, 255, 128) },
            new UIVertex { position = new Vector3(0f, 0f, 0f), color = white },
        });
        // Vertices at the lowest y of 0 take the bottom colour, black, and the top ones stay
        // white. Only RGB is replaced, so vertex 4 keeps its alpha of 128 and becomes (0, 0, 0,
        // 128).
        gradient.ModifyMesh(mesh);
        List<UIVertex> tinted = new List<UIVertex>();
        mesh.GetUIVertexStream(tinted);
        Assert.Equal(new Color32(0, 0, 0, 255), tinted[0].color);
        Assert.Equal(white, tinted[1].color);
        Assert.Equal(new Color32(0, 0, 0, 128), tinted[4].color);
        // A stream whose only lowest vertex is the first one still starts at the bottom colour.
        VertexHelper rising = new VertexHelper();
        rising.AddUIVertexTriangleStream(new List<UIVertex>
        {
            new UIVertex { position = new Vector3(0f, 0f, 0f), color = white },
            new UIVertex { position = new Vector3(0f, 5f, 0f), color = white },
            new UIVertex { position = new Vector3(5f, 10f, 0f), color = white },
        });
        gradient.ModifyMesh(rising);
        rising.GetUIVertexStream(tinted);
        Assert.Equal(new Color32(0, 0, 0, 255), tinted[0].color);
        AssertNoErrors();
    }

    [Fact]
    public void ProbeSyncWritesItsGroupsOrItsOwnSettingsAndTheGeneratorRemovesItself()
    {
        CubemapperGroup group = new GameObject("ProbeGroup").AddComponent<CubemapperGroup>();
        // The group's settings are Realtime, intensity 2 and resolution 256, and the probe's own
        // custom settings differ in every checked field. This shows which source each sync used.
        group.MatchSettings(new ReflectionProbeSettings { mode = ReflectionProbeSettings.ReflectionMode.Realtime, intensity = 2f, resolution = 256 });
        Cubemap sky = new Cubemap();
        CubemapperProbe probe = new GameObject("Probe").AddComponent<CubemapperProbe>();
        probe.customSettings = new ReflectionProbeSettings { mode = ReflectionProbeSettings.ReflectionMode.Custom, customBakedTexture = sky, importance = 5 };
        probe.group = group;
        probe.settingsMode = CubemapperProbe.ProbeSettingsMode.Group;

        // With a group assigned and Group mode set, the probe copies the group's mode, intensity
        // and resolution. No custom baked texture is set.
        probe.SyncProbeSettings();
        ReflectionProbe target = probe.GetComponent<ReflectionProbe>();
        Assert.Equal(UnityEngine.Rendering.ReflectionProbeMode.Realtime, target.mode);
        Assert.Equal(2f, target.intensity);
        Assert.Equal(256, target.resolution);
        Assert.Null(target.customBakedTexture);

        // A group-mode probe without a group, like a custom one, takes its own settings.
        probe.group = null;
        probe.SyncProbeSettings();
        // Syncing again reuses the ReflectionProbe component already on the object rather than
        // adding a second one.
        Assert.Same(target, probe.GetComponent<ReflectionProbe>());
        Assert.Equal(UnityEngine.Rendering.ReflectionProbeMode.Custom, target.mode);
        Assert.Same(sky, target.customBakedTexture);
        Assert.Equal(5, target.importance);
        // The custom settings never set intensity, so the group's 2 is replaced by the 1 they
        // carry.
        Assert.Equal(1f, target.intensity);

        // The generator removes its own object within one frame of being added.
        GameObject generator = new GameObject("CubemapGenerator");
        generator.AddComponent<CubemapGenerator>();
        EngineLoop.Frame(0.02f);
        Assert.True(generator == null);
        AssertNoErrors();
    }

    [Fact]
    public void DebugKeysUnlockALevelAddGoldTiltTheCameraAndEraseSavedData()
    {
        StartGarage();
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        CrashCamera crash = mainCamera.AddComponent<CrashCamera>();
        // With no delay and a 0.2-second animation, the camera's tilt has finished within the 0.3
        // seconds run after the presses.
        crash.delay = 0f;
        crash.animationDuration = 0.2f;
        GameObject tools = new GameObject("DebugTools");
        tools.AddComponent<DevCommond>().level = 7;
        tools.AddComponent<TestAddMoney>();
        tools.AddComponent<TestMusic>();
        tools.AddComponent<TestRotation>().degrees = new Vector3(0f, 90f, 0f);
        int gold = PlayerData.instance.gold;
        Assert.False(PlayerData.instance.IsUnlock(7));

        // One press of A triggers three tools at once. Level 7 is unlocked, gold grows by exactly
        // 1000, and the object turns to the 90-degree y rotation.
        Press(KeyCode.A);
        Assert.True(PlayerData.instance.IsUnlock(7));
        Assert.Equal(gold + 1000, PlayerData.instance.gold);
        Assert.Equal(90f, tools.transform.localEulerAngles.y, 3);

        // C followed by P tilts the main camera to 10 degrees about x once the animation has run.
        Press(KeyCode.C);
        Press(KeyCode.P);
        Run(0.3f);
        Assert.Equal(10f, mainCamera.transform.localEulerAngles.x, 2);

        // D removes GoldKey from PlayerPrefs. A reload still finds level 7 unlocked and reads gold
        // as 1000.
        Press(KeyCode.D);
        Assert.False(PlayerPrefs.HasKey("GoldKey"));
        PlayerData reloaded = ReloadPlayerData();
        Assert.True(reloaded.IsUnlock(7));
        Assert.Equal(1000, reloaded.gold);
        AssertNoErrors();
    }

    [Fact]
    public void JustForUnlocksEveryLevelBuysTheBikesAndHidesItsObjects()
    {
        StartGarage();
        GameObject hidden = new GameObject("Ads");
        GameObject cheat = new GameObject("JustFor");
        // The cheat stays inactive until inVisibles is assigned, so the list exists when the
        // component first runs.
        cheat.SetActive(false);
        cheat.AddComponent<JustFor>().inVisibles = new[] { hidden };
        cheat.SetActive(true);
        EngineLoop.Frame(0.02f);

        PlayerData data = PlayerData.instance;
        // One frame is enough for the cheat to set gold, diamonds and experience to these fixed
        // amounts and to unlock levels 0 through 99.
        Assert.Equal(900000000, data.gold);
        Assert.Equal(1000, data.diamond);
        Assert.Equal(300000000, data.playerExp);
        Assert.True(data.IsUnlock(0) && data.IsUnlock(99));
        // Vehicle ids 1 to 11 must each come back as bought.
        for (int id = 1; id < 12; id++)
        {
            Assert.NotNull(data.GetBoughtVehicle(id));
        }
        Assert.False(hidden.activeSelf);
        // The unlocks survive a reload, so the cheat saved them rather than only changing the
        // loaded object.
        Assert.True(ReloadPlayerData().IsUnlock(99));
        AssertNoErrors();
    }
}
