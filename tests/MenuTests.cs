/*
 * Drives the start menu of the StartGarage scene through its handlers, the way its buttons call
 * them. Menu builds the scene objects: cameras, panels and the UIController. Window<T> prepares a
 * window prefab and Node a level node, and each test then calls handlers, runs frames and checks
 * UIController.controlState, PlayerData, PlayerPrefs and the windows shown. A window prefab has to
 * be prepared with Window<T> before a handler opens it. AssertLoads ends the tests that load a
 * level.
 */
using System;
using ClientCore;
using Quabetec;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    // The StartGarage menu scene: Global, the interface root, the cameras, the menu canvas with its
    // main panel, the garage panel and the UIController, as the scene holds them.
    protected static UIController Menu(bool returning = true)
    {
        // Entry is set before the scene loads, so the menu starts at the entry screen.
        UIController.controlState = UIControlState.Entry;
        StartGarage();
        if (returning)
        {
            // A returning player is not new and owns bike 1. Menu(false) keeps the state a first
            // start leaves.
            PlayerData.instance.newBie = false;
            PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(1));
        }
        WindowRoot();
        GameObject cam = new GameObject("Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        CameraTweener tweener = cam.AddComponent<CameraTweener>();
        // On the main menu the tests expect y 2 and a horizontal distance of 8 (normal). In the
        // garage they expect y 1 and a distance of 4 (close).
        tweener.normalPosition = new Vector3(0, 2, -8);
        tweener.closePosition = new Vector3(0, 1, -4);
        tweener.farPosition = new Vector3(0, 5, -20);
        cam.AddComponent<CameraOrbit>();
        cam.AddComponent<AutoRotateCamera>().rotationCenter = new GameObject("RotationCenter").transform;
        new GameObject("UICamera") { tag = "UICamera" }.AddComponent<Camera>();
        new GameObject("PreviewParent") { tag = "PreviewParent" };
        new GameObject("EffectCamera") { tag = "EffectCamera" }.AddComponent<DeformVignette>();

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        GameObject main = new GameObject("MainPanel");
        main.transform.SetParent(canvas.transform);
        // With widgets, every GameObject reference gets a child with an Image, an Animator and a
        // Button. The tests use panels such as levelPanel, gameModelPanel and careeGO.
        MainPanel mainPanel = Fill(main.AddComponent<MainPanel>(), widgets: true);
        GameObject garage = new GameObject("GaragePanel");
        // The garage stays inactive until the menu opens it. Its Animator carries the "Hide" bool
        // the garage test reads.
        garage.SetActive(false);
        garage.transform.SetParent(canvas.transform);
        garage.AddComponent<Animator>();
        garage.AddComponent<AnimationTools>();
        GaragePanel garagePanel = Fill(garage.AddComponent<GaragePanel>(), widgets: true);
        GameObject scroll = new GameObject("bike_Scroll");
        // bike_Scroll sits under the filled bikePanel, with Content under it, as in the
        // GarageTests scene.
        scroll.transform.SetParent(garagePanel.bikePanel.transform);
        scroll.AddComponent<ScrollRect>();
        GameObject content = new GameObject("Content");
        content.AddComponent<RectTransform>();
        content.transform.SetParent(scroll.transform);
        GameObject card = Resources.Load<GameObject>("Prefabs/UI/GarageItem");
        // The prefab can already carry a GarageNode from an earlier test in the same run, so it is
        // filled only once, with 12 items per array and widgets.
        if (card.GetComponent<GarageNode>() == null)
        {
            card.AddComponent<RectTransform>();
            Fill(card.AddComponent<GarageNode>(), 12, true);
        }
        garagePanel.bikePanel.AddComponent<GarageInfos>().garageItem = card;
        GameObject controller = new GameObject("UIController");
        controller.SetActive(false);
        controller.transform.SetParent(canvas.transform);
        UIController ui = controller.AddComponent<UIController>();
        // mainPanel and garagePanel are set before Fill, and Fill only touches unset fields, so
        // they keep these objects.
        ui.mainPanel = mainPanel;
        ui.garagePanel = garage;
        Fill(ui, widgets: true);
        // The controller stays inactive until every reference is set, and only then is it switched
        // on.
        controller.SetActive(true);
        EngineLoop.Frame(0.02f);
        return ui;
    }

    // A window prefab "Prefabs/GlobalUI/<name>" with its panel and the widgets it holds.
    protected static T Window<T>(string name) where T : Component
    {
        T panel = WindowPrefab<T>(name);
        // Filled only while the prefab has no children, so a second call in the same run reuses
        // the first fill.
        if (panel.transform.childCount == 0)
        {
            Fill(panel, widgets: true);
        }
        return panel;
    }

    protected static T Shown<T>(string name) where T : Component
    {
        WPanelInterface window = UIManagerT.Singleton.GetWindow(name);
        // Null only when GetWindow returns null. Unlike GarageTests.Window, this does not check
        // whether the window is active.
        return window == null ? null : window.GetGameObject().GetComponent<T>();
    }

    // A node of the level page as the scene holds it: its button, image and, for numbered nodes,
    // the name, mission, lock, rule and pass widgets.
    protected static LevelNode Node(Transform parent, int group)
    {
        GameObject go = new GameObject("LevelNode");
        go.SetActive(false);
        go.transform.SetParent(parent);
        go.AddComponent<Image>();
        go.AddComponent<MultiImageButton>();
        // Only group 0 career nodes get named children. Mode, video and new-player nodes are a
        // plain image button.
        if (group == 0)
        {
            foreach (string child in new[] { "Text_Name", "Text_Misson", "Icon_Lock", "Rule", "Icon_Pass" })
            {
                GameObject widget = new GameObject(child);
                widget.transform.SetParent(go.transform);
                if (child.StartsWith("Text"))
                {
                    // Text_ children get a Text. The others get an Image and start hidden, so an
                    // active Icon_Lock or Icon_Pass means the node turned it on.
                    widget.AddComponent<Text>();
                }
                else
                {
                    widget.AddComponent<Image>().gameObject.SetActive(false);
                }
            }
        }
        LevelNode node = go.AddComponent<LevelNode>();
        node.specailLevelGroup = group;
        node.ruleSprite = new Sprite[9];
        // The group and nine blank rule sprites are set before the object is switched on.
        go.SetActive(true);
        return node;
    }

    protected static void Tap(LevelNode node)
    {
        node.GetComponent<MultiImageButton>().onClick.Invoke();
    }

    // The level scene load that LevelManager.LoadLevel starts (the loading window is its prefab).
    // The menu part must have run clean; what the level scene does once loaded is not the menu's.
    protected static void AssertLoads(int group, string scene)
    {
        AssertNoErrors();
        // The level is checked by group, for example 3 in the career test.
        Assert.Equal(group, LevelManager.instance.curLevel.group);
        Assert.NotNull(Shown<LevelLoding>("LoadingPanel"));
        // After one frame the level scene is expected to be the active scene.
        EngineLoop.Frame(0.02f);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        EngineLoop.Errors.Clear();
    }

    [Fact]
    public void TouchOnTheEntryScreenOpensTheMainMenu()
    {
        UIController ui = Menu();
        Run(0.5f);
        // Half a second without a touch leaves the menu on Entry.
        Assert.Equal(UIControlState.Entry, UIController.controlState);

        ui.OnTouchStartBegin();
        Run(0.1f);
        ui.OnTouchStartEnd();
        Run(1f);

        Assert.Equal(UIControlState.Main, UIController.controlState);
        Assert.True(PlayerData.instance.enterGame);
        Assert.False(ui.entryTouchPanel.activeSelf);
        // The camera has come to its normal distance and keeps orbiting the bike.
        Vector3 camera = Camera.main.transform.position;
        // normalPosition (0, 2, -8) gives y 2 and a horizontal distance of 8. A non-zero x shows
        // the orbit has moved the camera off x 0.
        Assert.Equal(2f, camera.y, 3);
        Assert.Equal(8f, new Vector2(camera.x, camera.z).magnitude, 3);
        Assert.NotEqual(0f, camera.x);
        AssertNoErrors();
    }

    // Entry -> Main -> GameMode -> career Level -> Play loads the current level; Back walks the
    // same way home and on the main menu asks for the exit ad.
    [Fact]
    public void PlayAndBackWalkTheMenuStates()
    {
        UIController ui = Menu();
        // The loading window is prepared first because the level load opens it. Level 3 is
        // unlocked and current, so Play ends on level 3.
        Window<LevelLoding>("LoadingPanel");
        PlayerData.instance.curLevel = 3;
        PlayerData.instance.UnlockLevel(3);
        ui.OnTouchStartBegin();
        ui.OnTouchStartEnd();
        Run(0.5f);

        ui.OnClickPlay();
        Assert.Equal(UIControlState.GameMode, UIController.controlState);
        ui.OnClickBack();
        Assert.Equal(UIControlState.Main, UIController.controlState);
        ui.OnClickBack();
        // Back on the main menu stays on Main.
        Assert.Equal(UIControlState.Main, UIController.controlState);
        ui.OnClickPlay();
        ui.OnClickPlay();
        Run(0.5f);
        // Two Plays from Main go through GameMode to the career Level state.
        Assert.Equal(UIControlState.Level, UIController.controlState);
        Assert.True(ui.mainPanel.levelPanel.gameObject.activeSelf);
        Assert.False(ui.mainPanel.gameModelPanel.gameObject.activeSelf);
        ui.OnClickBack();
        Assert.Equal(UIControlState.GameMode, UIController.controlState);
        ui.OnClickPlay();
        ui.OnClickPlay();
        AssertLoads(3, "Grass_Noon");
    }

    // The garage opens over the menu with the camera close; Back returns to the main menu, and
    // a mode panel opened from the garage goes back through the game modes to the garage.
    [Fact]
    public void GarageOpensAndBackReturnsWhereItCameFrom()
    {
        UIController ui = Menu();
        ui.OnTouchStartBegin();
        ui.OnTouchStartEnd();
        Run(0.5f);

        ui.OpenGaragePanel();
        Run(1f);
        Assert.Equal(UIControlState.Garage, UIController.controlState);
        Assert.True(ui.garagePanel.activeSelf);
        Assert.Equal("Bike 1", GaragePanel.instance.txtName.text);
        // closePosition (0, 1, -4) gives y 1 and a horizontal distance of 4.
        Assert.Equal(1f, Camera.main.transform.position.y, 3);
        Assert.Equal(4f, new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z).magnitude, 3);

        ui.OnClickPlay();
        Assert.Equal(UIControlState.GameMode, UIController.controlState);
        // Play from the garage goes to GameMode and hides the garage through its Animator's Hide
        // bool.
        Assert.True(ui.garagePanel.GetComponent<Animator>().GetBool("Hide"));
        ui.OnClickPlay();
        Assert.Equal(UIControlState.Level, UIController.controlState);
        // Back goes the same way in reverse: Level, GameMode, Garage, Main. On Main the camera is
        // at y 2 again.
        ui.OnClickBack();
        Assert.Equal(UIControlState.GameMode, UIController.controlState);
        ui.OnClickBack();
        Assert.Equal(UIControlState.Garage, UIController.controlState);
        ui.OnClickBack();
        Run(0.5f);
        Assert.Equal(UIControlState.Main, UIController.controlState);
        Assert.Equal(2f, Camera.main.transform.position.y, 3);
        AssertNoErrors();
    }

    // The header shows gold, diamonds, exp level and slider from PlayerData, and follows gold and
    // diamond changes.
    [Fact]
    public void HeaderFollowsPlayerData()
    {
        UIController ui = Menu();
        PlayerData.instance.playerExp = 2000;
        PlayerData.instance.gold = 700;
        PlayerData.instance.diamond = 3;
        MainPanel main = ui.mainPanel;
        main.gameObject.SetActive(false);
        // MainPanel is destroyed and added again, so the new component builds the header from the
        // exp, gold and diamonds set above.
        UnityEngine.Object.Destroy(main);
        EngineLoop.Frame(0.02f);
        main = Fill(main.gameObject.AddComponent<MainPanel>(), widgets: true);
        main.gameObject.SetActive(true);
        EngineLoop.Frame(0.02f);

        // 2000 exp reads as level 2, with the slider at half.
        Assert.Equal("LV:2", main.txtPlayerLevel.text);
        Assert.Equal(0.5f, main.expSlider.value, 3);
        Assert.Equal("700", main.txtCoin.text);
        // No frame runs between the change and the checks, so the texts follow gold and diamonds
        // as soon as they change.
        PlayerData.instance.gold += 300;
        PlayerData.instance.diamond += 2;
        Assert.Equal("1000", main.txtCoin.text);
        Assert.Equal("5", main.txtDiamond.text);
        AssertNoErrors();
    }

    // Settings, player details, the daily prize and the lucky wheel open as windows over the
    // dimmed menu.
    [Fact]
    public void SideWindowsOpenFromTheMenu()
    {
        UIController ui = Menu();
        Window<UISetting>("OptionsWindowPanel");
        Window<UIPlayerDetailPanel>("PlayerDetailPanel");
        Window<UIDailyPanel>("DailyPanel");
        Window<UILucky>("UILucky");
        MainPanel main = ui.mainPanel;
        Run(0.5f);

        main.OpenSettingWnd();
        main.OpenPlayerDetailPanel();
        // Opening settings and the details panel turns the dimmed background on.
        Assert.True(main.backGround.isActive);
        Run(0.1f);
        // With no time played, the average speed shows 0 KM/H.
        Assert.Equal("0 KM/H", Shown<UIPlayerDetailPanel>("PlayerDetailPanel").txtAveSpeed.text);
        Shown<UIPlayerDetailPanel>("PlayerDetailPanel").OnClose();
        // Closing the details panel turns the background off even though settings is still open.
        Assert.False(main.backGround.isActive);
        main.OpenDailyPanel();
        main.OpenLuckyPanel();
        Run(0.5f);

        // Daily and lucky open over the menu, and settings stays open. Opening the lucky panel
        // clears guideLuckyToMain.
        Assert.True(UIManagerT.Singleton.GetWindowActive("OptionsWindowPanel"));
        Assert.False(UIManagerT.Singleton.GetWindowActive("PlayerDetailPanel"));
        Assert.True(UIManagerT.Singleton.GetWindowActive("DailyPanel"));
        Assert.True(UIManagerT.Singleton.GetWindowActive("UILucky"));
        Assert.False(PlayerData.instance.guideLuckyToMain);
        Assert.True(main.backGround.isActive);
        AssertNoErrors();
    }

    // The lucky task waits for level 4, then counts down to luckyTaskTime with the button off,
    // then shows the button.
    [Fact]
    public void LuckyTaskCountsDownThenShowsTheButton()
    {
        UIController ui = Menu();
        MainPanel main = ui.mainPanel;
        PlayerData.instance.luckyTaskTime = DateTime.UtcNow.AddHours(2);
        Run(0.1f);
        // Before level 4 is unlocked, the lucky button stays hidden.
        Assert.False(main.luckyObj.activeSelf);

        PlayerData.instance.UnlockLevel(4);
        Run(0.1f);
        // Two hours ahead, less the frames run so far, shows as 01 : 59 and then 40 to 59 seconds.
        Assert.Matches(@"^01 : 59 : [45]\d$", main.txtLuckyTime.text);
        Assert.False(main.luckyObj.GetComponent<Button>().interactable);

        // Once luckyTaskTime is in the past, the countdown text hides and the button can be
        // pressed.
        PlayerData.instance.luckyTaskTime = DateTime.UtcNow.AddHours(-1);
        Run(0.1f);
        Assert.True(main.luckyObj.activeSelf);
        Assert.False(main.txtLuckyTime.gameObject.activeSelf);
        Assert.True(main.luckyObj.GetComponent<Button>().interactable);
        AssertNoErrors();
    }

    // Each mode node records its group in lastLevelType; back on the game modes the marker sits
    // on that mode's button, and Play opens that same mode again.
    [Fact]
    public void ModeMarkerAndPlayLastModeAgreeForEveryMode()
    {
        UIController ui = Menu();
        MainPanel main = ui.mainPanel;
        PlayerData.instance.playerName = "Rider";
        GameObject[] buttons = { main.careeGO, main.timeTrialGo, main.challengeGo, main.multiplayerGo };
        for (int i = 0; i < buttons.Length; i++)
        {
            // Each mode button gets x = i + 1, so the marker's x shows which button it sits on.
            buttons[i].transform.position = new Vector3(i + 1, 0, 0);
        }
        // Career has no node and is reached with Play. The other three modes are tapped nodes with
        // the groups below.
        LevelNode[] nodes = { null, Node(main.gameModelPanel.transform, 1011), Node(main.gameModelPanel.transform, 1021), Node(main.gameModelPanel.transform, 1031) };
        UIControlState[] states = { UIControlState.Level, UIControlState.SpecailLevel, UIControlState.SpecailLevel, UIControlState.MuiltPlayer };
        int[] groups = { 0, 1011, 1021, 1031 };
        ui.OnTouchStartBegin();
        ui.OnTouchStartEnd();
        Run(0.5f);
        ui.OnClickPlay();

        for (int i = 0; i < nodes.Length; i++)
        {
            if (nodes[i] == null)
            {
                ui.OnClickPlay();
            }
            else
            {
                Tap(nodes[i]);
            }
            // The mode opens in its state and records its group in lastLevelType, 0 for career.
            Assert.Equal(states[i], UIController.controlState);
            Assert.Equal(groups[i], PlayerData.instance.lastLevelType);
            ui.OnClickBack();
            Assert.Equal(UIControlState.GameMode, UIController.controlState);
            // The marker sits on the button of the mode just left, for example x 2 after the 1011
            // node.
            Assert.Equal(i + 1f, main.selectGO.transform.position.x);
            // Play on the game modes opens the last mode again.
            ui.OnClickPlay();
            Run(0.5f);
            Assert.Equal(states[i], UIController.controlState);
            ui.OnClickBack();
        }
        Run(0.5f);
        // After the last Back, the multiplayer panel is closed.
        Assert.True(main.multiplayerPanel.gameObject.activeSelf == false);
        AssertNoErrors();
    }

    // The career page: ten nodes from Cfg/CommonLevel with lock, pass and name; the page dots; a
    // tap on the current level loads it, a tap on a locked one does nothing.
    [Fact]
    public void LevelPageShowsTenLevelsAndLoadsAnUnlockedOne()
    {
        UIController ui = Menu();
        Window<LevelLoding>("LoadingPanel");
        PlayerData.instance.UnlockLevel(2);
        PlayerData.instance.UnlockLevel(3);
        // Levels 1 to 3 are open and level 3 is current.
        PlayerData.instance.curLevel = 3;
        GameObject page = new GameObject("LevelGroup");
        page.SetActive(false);
        page.transform.SetParent(ui.mainPanel.levelPanel.transform);
        LevelNode[] nodes = new LevelNode[10];
        for (int i = 0; i < nodes.Length; i++)
        {
            nodes[i] = Node(page.transform, 0);
        }
        // LevelGroup is added after the ten nodes exist, while the page is still inactive.
        page.AddComponent<LevelGroup>();
        page.SetActive(true);
        UISlider dots = Fill(new GameObject("Dots").AddComponent<UISlider>(), widgets: true);
        // This dots object is expected to show 5 page points.
        dots.type = 1;
        Run(0.1f);

        for (int i = 0; i < nodes.Length; i++)
        {
            Transform node = nodes[i].transform;
            Assert.Equal((i + 1).ToString(), node.Find("Text_Name").GetComponent<Text>().text);
            // Nodes 0 to 2 are open and nodes 3 to 9 are locked. Only levels 1 and 2, below the
            // current level 3, show the pass icon.
            Assert.Equal(i >= 3, node.Find("Icon_Lock").gameObject.activeSelf);
            Assert.Equal(i < 2, node.Find("Icon_Pass").gameObject.activeSelf);
        }
        // The current level's node is tinted white.
        Assert.Equal(Color.white, nodes[2].GetComponent<Image>().color);
        Assert.Equal(5, dots.imgPoints.Length);

        // Node 4, which is level 5, is locked, so tapping it opens no loading window.
        Tap(nodes[4]);
        Assert.Null(Shown<LevelLoding>("LoadingPanel"));
        Tap(nodes[2]);
        AssertLoads(3, "Grass_Noon");
    }

    // A bike too slow for the current level tints it red and warns before loading; a difficult
    // level warns only while the warning is wanted.
    [Fact]
    public void DifficultyWindowWarnsBeforeImpossibleAndDifficultLevels()
    {
        UIController ui = Menu();
        Window<LevelLoding>("LoadingPanel");
        UILevelDifficlty prefab = Window<UILevelDifficlty>("LevelDifficultyWindowPanel");
        // With the toggle off on the prefab, the warning is still wanted.
        prefab.selectToggle.isOn = false;
        PlayerData.instance.UnlockLevel(16);
        PlayerData.instance.UnlockLevel(17);
        PlayerData.instance.curLevel = 17;
        LevelNode impossible = Node(ui.mainPanel.levelPanel.transform, 0);
        LevelNode difficult = Node(ui.mainPanel.levelPanel.transform, 0);
        // Level 17 is too hard for bike 1. The node is tinted red and shows text 145.
        impossible.Init(17, LevelManager.instance.GetLevelFromGroup(17));
        Run(0.5f);
        Assert.Equal(Color.red, impossible.GetComponent<Image>().color);
        Assert.Equal(Language.instance.GetText(145), impossible.transform.Find("Text_Misson").GetComponent<Text>().text);

        Tap(impossible);
        Run(0.1f);
        UILevelDifficlty window = Shown<UILevelDifficlty>("LevelDifficultyWindowPanel");
        // Tapping it opens the warning with the impossible part shown. OnGarage closes the warning
        // and opens the garage.
        Assert.True(window.impos.activeSelf);
        Assert.False(window.diff.activeSelf);
        window.OnGarage();
        Run(0.5f);
        Assert.Null(Shown<UILevelDifficlty>("LevelDifficultyWindowPanel"));
        Assert.Equal(UIControlState.Garage, UIController.controlState);

        PlayerData.instance.curLevel = 16;
        difficult.Init(16, LevelManager.instance.GetLevelFromGroup(16));
        // Level 16 is only difficult and shows text 146.
        Assert.Equal(Language.instance.GetText(146), difficult.transform.Find("Text_Misson").GetComponent<Text>().text);
        Tap(difficult);
        Run(0.1f);
        window = Shown<UILevelDifficlty>("LevelDifficultyWindowPanel");
        Assert.True(window.diff.activeSelf);
        // Ticking the toggle and calling OnToggleShow clears showUIdiff, so the next tap on level
        // 16 loads without the warning.
        window.selectToggle.isOn = true;
        window.OnToggleShow();
        Assert.False(PlayerData.instance.showUIdiff);
        window.OnClose();
        Run(0.1f);
        Assert.Null(Shown<UILevelDifficlty>("LevelDifficultyWindowPanel"));
        Tap(difficult);
        AssertLoads(16, "Grass_Night");
    }

    // The warning's Play Anyway loads the level it was opened for.
    [Fact]
    public void PlayAnywayLoadsTheWarnedLevel()
    {
        UIController ui = Menu();
        Window<LevelLoding>("LoadingPanel");
        Window<UILevelDifficlty>("LevelDifficultyWindowPanel");
        PlayerData.instance.UnlockLevel(17);
        PlayerData.instance.curLevel = 17;
        LevelNode node = Node(ui.mainPanel.levelPanel.transform, 0);
        node.Init(17, LevelManager.instance.GetLevelFromGroup(17));
        Run(0.1f);

        Tap(node);
        Run(0.1f);
        // Play Anyway loads level 17 into the scene its level data names.
        Shown<UILevelDifficlty>("LevelDifficultyWindowPanel").OnPlayAnyway();
        AssertLoads(17, LevelManager.instance.GetLevelFromGroup(17).sceneName);
    }

    // The video level asks for a video and loads when the ad network reports it played; with ads
    // removed it only says so.
    [Fact]
    public void VideoLevelLoadsAfterTheVideo()
    {
        UIController ui = Menu();
        Window<LevelLoding>("LoadingPanel");
        Window<UICommonWnd>("CommonWindowPanel");
        LevelNode node = Node(ui.mainPanel.levelPanel.transform, 1001);
        Run(0.1f);

        PlayerData.instance.noAds = true;
        Tap(node);
        // With noAds set, the video node shows text 57, and OnDoSth only closes the window.
        Assert.Equal(Language.instance.GetText(57), Shown<UICommonWnd>("CommonWindowPanel").txtContent.text);
        Shown<UICommonWnd>("CommonWindowPanel").OnDoSth();
        Run(0.1f);
        Assert.Null(Shown<UICommonWnd>("CommonWindowPanel"));

        PlayerData.instance.noAds = false;
        Tap(node);
        UICommonWnd window = Shown<UICommonWnd>("CommonWindowPanel");
        // Without noAds it shows text 48. OnDoSth loads nothing until the video callback arrives.
        Assert.Equal(Language.instance.GetText(48), window.txtContent.text);
        window.OnDoSth();
        Run(0.1f);
        Assert.Null(LevelManager.instance.curLevel);
        // The ADDMONEY_TYPE callback on Global loads the video level, group 1001.
        GameObject.Find("Global").SendMessage("VedioPlayedCallback", AdManager.ADDMONEY_TYPE.ToString(), SendMessageOptions.RequireReceiver);
        AssertLoads(1001, "Grass_Noon");
    }

    // A new player's level-1 node (group -1) shows level 1 and loads it.
    [Fact]
    public void NewPlayersLevelOneNodeLoadsLevelOne()
    {
        UIController ui = Menu(false);
        Window<LevelLoding>("LoadingPanel");
        // For a new player the group -1 node stands for level 1.
        LevelNode node = Node(ui.mainPanel.transform, -1);
        Run(0.1f);
        AssertNoErrors();

        Tap(node);
        AssertLoads(1, "Grass_Sunset");
    }

    // The time-trial panel: two-way and a scene/time are bought with gold at the player's level,
    // lastSpecilLevel keeps the choice, and Play loads that track, scene and time.
    [Fact]
    public void SpecialModePlaysTheChosenTrackSceneAndTime()
    {
        UIController ui = Menu();
        Window<LevelLoding>("LoadingPanel");
        MainPanel main = ui.mainPanel;
        ShowSpecailLevelModel model = Fill(main.specailLevelPanel.gameObject.AddComponent<ShowSpecailLevelModel>(), 4, true);
        // The exp and gold allow the purchases below.
        PlayerData.instance.playerExp = 15000;
        PlayerData.instance.gold = 20000;
        LevelNode node = Node(main.gameModelPanel.transform, 1011);
        ui.OnTouchStartBegin();
        ui.OnTouchStartEnd();
        Run(0.5f);
        ui.OnClickPlay();
        Tap(node);
        Run(0.5f);
        // Tapping the 1011 node records lastSpecilLevel as 111.
        Assert.Equal(111, PlayerData.instance.lastSpecilLevel);

        model.SwichWayType(2);
        model.SwichSceneType(2);
        model.SwichTimeType(2);
        // Way 2, scene 2 and time 2 cost 10000 together (20000 - 10000) and unlock marks 2 and 22.
        // The choice is kept as 222, and lock image 2 hides.
        Assert.Equal(10000, PlayerData.instance.gold);
        Assert.True(PlayerData.instance.IsUnlockSpecilMark(2));
        Assert.True(PlayerData.instance.IsUnlockSpecilMark(22));
        Assert.Equal(222, PlayerData.instance.lastSpecilLevel);
        Assert.False(model.imgLocks[2].gameObject.activeSelf);

        // Play builds the level from this choice.
        ui.OnClickPlay();
        // Way 2 plays as TrackType.Single, as LevelManager.ResetLevel decodes it too.
        Assert.Equal(TrackType.Single, LevelManager.instance.curLevel.trackType);
        AssertLoads(1011, "Grass_Noon");
    }

    // Below the mode's level a key (and the gold) unlocks it; without a key purchase 23 is
    // started: unpaid nothing is unlocked, paid the mode is unlocked for its gold.
    [Fact]
    public void SpecialModeUnlocksBelowItsLevelWithAKeyOrAPurchase()
    {
        UIController ui = Menu();
        ShowSpecailLevelModel model = Fill(ui.mainPanel.specailLevelPanel.gameObject.AddComponent<ShowSpecailLevelModel>(), 4, true);
        PlayerData.instance.gold = 20000;
        PlayerData.instance.unlockMotorKey = 1;
        Run(0.1f);
        // Time type 2 needs player level 2, and the text shows it.
        Assert.Equal(Language.instance.GetText(154) + 2, model.txtneedLevels[2].text);

        // With a key, time type 2 is unlocked as mark 12 for the key and 2000 gold: 20000 - 2000 =
        // 18000.
        model.SwichTimeType(2);
        Assert.True(PlayerData.instance.IsUnlockSpecilMark(12));
        Assert.Equal(0, PlayerData.instance.unlockMotorKey);
        Assert.Equal(18000, PlayerData.instance.gold);
        Assert.Equal(112, PlayerData.instance.lastSpecilLevel);

        // The pay-back window is prepared because the failed purchase opens it.
        Window<UICommonWnd>("PayBackWindowPanel");
        // Without a key, time type 3 sets lvModelIapGetkey and starts a purchase. The unpaid
        // answer clears the flag, leaves mark 13 locked and shows the pay-fail text.
        model.SwichTimeType(3);
        Assert.True(PlayerData.instance.lvModelIapGetkey);
        Run(0.5f);
        Assert.False(PlayerData.instance.lvModelIapGetkey);
        Assert.False(PlayerData.instance.IsUnlockSpecilMark(13));
        Assert.True(Shown<UICommonWnd>("PayBackWindowPanel").txtPayFail.gameObject.activeSelf);
        Assert.Equal(18000, PlayerData.instance.gold);

        // PayingClient reports success for each call. Mark 13 unlocks for 4000 gold (18000 - 4000
        // = 14000), and the choice is kept as 113.
        AndroidInAppPurchaseManager.Client = new PayingClient();
        model.SwichTimeType(3);
        Run(0.5f);
        Assert.True(PlayerData.instance.IsUnlockSpecilMark(13));
        Assert.Equal(14000, PlayerData.instance.gold);
        Assert.Equal(113, PlayerData.instance.lastSpecilLevel);
        AssertNoErrors();
    }

    // A store that answers paid (tests only).
    // Settings show the controller chosen before and switch sound and music, which are kept.
    [Fact]
    public void SettingsKeepTheChosenControllerAndSwitchSoundAndMusic()
    {
        UIController ui = Menu();
        UISetting prefab = Window<UISetting>("OptionsWindowPanel");
        // touch is on in the prefab, so the GSensor pass checks that the window turns it off to
        // match the controller chosen.
        prefab.touch.isOn = true;
        foreach (ControllerType chosen in new[] { ControllerType.GSensor, ControllerType.Touch })
        {
            GameStateManager.controllerType = chosen;
            ui.mainPanel.OpenSettingWnd();
            Run(0.1f);
            UISetting window = Shown<UISetting>("OptionsWindowPanel");
            Assert.Equal(chosen, GameStateManager.controllerType);
            Assert.Equal(chosen == ControllerType.Touch, window.touch.isOn);
            // The controller text is 56 for Touch and 55 for GSensor.
            Assert.Equal(Language.instance.GetText(chosen == ControllerType.Touch ? 56 : 55), window.operationTxt.text);
            window.OnExit();
            Run(0.1f);
        }

        ui.mainPanel.OpenSettingWnd();
        Run(0.1f);
        UISetting settings = Shown<UISetting>("OptionsWindowPanel");
        settings.OnToggleSound();
        settings.OnToggleMusic();
        Assert.Equal("OFF", settings.txtSound.text);
        Assert.Equal("OFF", settings.txtMusic.text);
        // Both toggles store 0 in PlayerPrefs. A second music toggle turns music back on.
        Assert.Equal(0, PlayerPrefs.GetInt("EnableSound"));
        Assert.Equal(0, PlayerPrefs.GetInt("EnableMusic"));
        settings.OnToggleMusic();
        Assert.True(GameStateManager.enableMusic);
        AssertNoErrors();
    }

    // The player's details show the stats PlayerData keeps.
    [Fact]
    public void PlayerDetailsShowTheStats()
    {
        UIController ui = Menu();
        Window<UIPlayerDetailPanel>("PlayerDetailPanel");
        PlayerData.instance.playerExp = 2000;
        PlayerData.instance.totalGamePlayed = 7;
        PlayerData.instance.totalTime = 3725;
        PlayerData.instance.totalDistance = 12.5f;
        PlayerData.instance.totalGold = 900;
        ui.mainPanel.OpenPlayerDetailPanel();
        Run(0.1f);

        UIPlayerDetailPanel panel = Shown<UIPlayerDetailPanel>("PlayerDetailPanel");
        Assert.Equal("2", panel.txtLevel.text);
        Assert.Equal("7", panel.txtNumOfGamePlayed.text);
        // 3725 seconds is 1 h 2 min 5 s.
        Assert.Equal("01 : 02 : 05", panel.txtTotalTime.text);
        Assert.Equal("12.5 KM", panel.txtTotalDis.text);
        // 12.5 km over 3725 / 3600 ≈ 1.0347 h gives 12.08 KM/H.
        Assert.Equal("12.08 KM/H", panel.txtAveSpeed.text);
        Assert.Equal("900", panel.txtTotalGold.text);
        AssertNoErrors();
    }

    // Multiplayer asks a nameless player for a name: 1 to 13 bytes are kept and the multiplayer
    // panel opens; an empty or longer name shows the notice.
    [Fact]
    public void NameOfOneToThirteenBytesOpensMultiplayer()
    {
        UIController ui = Menu();
        Window<ComeUpName>("ComeUpName");
        LevelNode node = Node(ui.mainPanel.gameModelPanel.transform, 1031);
        ui.OnTouchStartBegin();
        ui.OnTouchStartEnd();
        Run(0.5f);
        ui.OnClickPlay();
        Tap(node);
        Run(0.1f);
        ComeUpName window = Shown<ComeUpName>("ComeUpName");
        // Tapping the multiplayer node without a name opens the name window and stays on GameMode.
        Assert.Equal(UIControlState.GameMode, UIController.controlState);

        foreach (string name in new[] { "", "FourteenLetter" })
        {
            // "" has 0 bytes and "FourteenLetter" has 14. Each shows the notice, empties the input
            // and stores no name.
            window.nameInput.text = name;
            window.OnClickOK();
            Assert.True(window.notAllowObj.activeSelf);
            Assert.Equal("", window.nameInput.text);
            Assert.False(PlayerPrefs.HasKey("PlayerNameKey"));
        }
        // "ThirteenChars" has 13 bytes, so it is kept. The window closes and the multiplayer panel
        // opens.
        window.nameInput.text = "ThirteenChars";
        window.OnClickOK();
        Run(0.5f);
        Assert.Equal("ThirteenChars", PlayerPrefs.GetString("PlayerNameKey"));
        Assert.Null(Shown<ComeUpName>("ComeUpName"));
        Assert.Equal(UIControlState.MuiltPlayer, UIController.controlState);
        Assert.True(ui.mainPanel.multiplayerPanel.gameObject.activeSelf);
        Assert.False(ui.mainPanel.gameModelPanel.gameObject.activeSelf);
        AssertNoErrors();
    }

    // After a race the menu scene loads again with its own interface root: the first root stays
    // the windows' root and windows still open and close.
    [Fact]
    public void WindowsWorkAfterTheMenuSceneLoadsAgain()
    {
        WindowRoot first = WindowRoot();
        // A tagged highlight camera is present while the window opens.
        new GameObject("HighLightCamera") { tag = "highLightCamera" }.AddComponent<Camera>();
        WindowPrefab<UICommonWnd>("CommonWindowPanel");
        StartGarage();
        WindowRoot();
        EngineLoop.Frame(0.02f);
        // After the menu scene loads again with a second root, WindowRoot.current is still the
        // first root.
        Assert.Same(first, global::WindowRoot.current);

        UIManagerT.Singleton.ShowWindow("CommonWindowPanel");
        Run(0.5f);
        // ToBack closes the window again under that first root.
        Shown<UICommonWnd>("CommonWindowPanel").ToBack();
        Run(0.5f);
        Assert.False(UIManagerT.Singleton.GetWindowActive("CommonWindowPanel"));
        AssertNoErrors();
    }
}
