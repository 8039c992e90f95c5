// The two-player online race: mode picker, Play in the multiplayer state, matchmaking on the Photon
// stand-in, the level scene, the wait window, the countdown, the bike sync and the results.
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives the race through the game's own objects, with time advanced by Run and
/// EngineLoop.Frame in 0.02 s steps. Every test first calls StartGarage. The race tests then call
/// RaceScene before Play, because RaceScene adds components to the loaded prefabs and installs the
/// scene builder that the level scene uses when it loads. Remote clients are created with
/// AddRemotePlayer or OpenRemoteRoom, using the player-property hashtables built by Props. Results
/// are checked either on a standalone MultiSettlement that calls ShowContent directly, or on the
/// one the HUD shows after RideToTheFinish.
/// </summary>
public class MultiplayerTests : GameTest
{
    // A player past the tutorial, owning the first bike; and what the menu scene, the level scene
    // and their prefabs hold for the race.
    protected static void RaceScene()
    {
        // Buying vehicle 1 gives curVehicle a config, and its prefab name is used further down to
        // find the bike prefab that gets its components.
        PlayerData.instance.newBie = false;
        PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(1));
        WindowRoot();
        Fill(WindowPrefab<LevelLoding>("LoadingPanel"));
        HUD hud = Fill(WindowPrefab<HUD>("LevelCanvas"), widgets: true);
        // The tutorial widget is removed from the HUD prefab, since this player is marked past the
        // tutorial.
        UnityEngine.Object.DestroyImmediate(hud.uiNewBiew.gameObject);
        hud.gameObject.AddComponent<OperationControl>();
        hud.progressFlag.gameObject.AddComponent<Image>();
        // progressFlag is reassigned to the RectTransform added on its own object, after an Image
        // is placed there.
        hud.progressFlag = hud.progressFlag.gameObject.AddComponent<RectTransform>();
        // The multiplayer results component and its completeImg scaler are added to the
        // settlement's multiContent object, so the HUD's own results panel can show a race.
        MultiSettlement results = Fill(hud.settlement.multiContent.AddComponent<MultiSettlement>());
        results.completeImg = hud.settlement.multiContent.AddComponent<UIScaler>();
        Fill(WindowPrefab<WaitOtherUsers>("WaitOtherPlayer"));
        // Resources.Load returns the prefab asset, so the components and tags set on these prefabs
        // are carried by every instance the game spawns later.
        GameObject camera = Resources.Load<GameObject>("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraShaker>();
        Resources.Load<GameObject>("TrafficManager").AddComponent<TrafficManager>();
        // The countdown is a "Count" child under StartAnimationParent; RideToTheFinish finds it in
        // the spawned clone and ends its animation.
        new GameObject("Count").AddComponent<AnimationTools>().transform.SetParent(Resources.Load<GameObject>("StartAnimationParent").transform);
        string bike = "Model/Vehicle/" + PlayerData.instance.curVehicle.cfg.prefab;
        BikeControlEx bikeControl = Fill(Resources.Load<GameObject>(bike).AddComponent<BikeControlEx>());
        bikeControl.bikeSteer.gameObject.AddComponent<MeshRenderer>();
        GameObject hand = new GameObject("Hand");
        hand.transform.SetParent(bikeControl.transform);
        bikeControl.handAnimation = hand.AddComponent<AnimationTools>();
        hand.AddComponent<SkinnedMeshRenderer>();
        hand.AddComponent<Animator>();
        Fill(bikeControl.gameObject.AddComponent<CameraControl>());
        GameObject head = new GameObject("Head") { tag = "Head" };
        head.transform.SetParent(bikeControl.transform);
        head.AddComponent<Rigidbody>();
        GameObject engine = new GameObject("i4_german");
        engine.transform.SetParent(bikeControl.transform);
        Fill(engine.AddComponent<RealisticEngineSound>());
        // The "_preview" variant of the bike carries NetworkMotor, which is the networked bike
        // that LocalBikes counts.
        Resources.Load<GameObject>(bike + "_preview").AddComponent<NetworkMotor>();
        // The builder runs Host.BuildScene first. For Grass_Noon only, it then adds the tagged
        // flare and sky camera objects.
        EngineLoop.SceneBuilder = scene =>
        {
            Host.BuildScene(scene);
            if (scene == "Grass_Noon")
            {
                new GameObject("FlareCamera").tag = "FlareCamera";
                GameObject sky = new GameObject("SkyCamera");
                sky.tag = "SkyCamera";
                sky.AddComponent<Camera>();
            }
        };
    }

    /// <summary>
    /// Builds the custom player properties the race reads. For example, Props(2, 1, "Rival", 3, 0f)
    /// gives vehicle 2, lane 1, rank 3 and time 0, the values a rival has before it finishes.
    /// </summary>
    protected static Hashtable Props(int vehicle, int lane, string name, int rank, float time)
    {
        return new Hashtable { { "vehicle", vehicle }, { "lane", lane }, { "playerName", name }, { "rank", rank }, { "time", time } };
    }

    protected static MuiltPlayerLevelModel ModePicker()
    {
        MuiltPlayerLevelModel model = Fill(new GameObject("MuiltPlayerLevelModel").AddComponent<MuiltPlayerLevelModel>(), 4);
        // One frame lets the picker's startup run; it reads the unlock state and player level at
        // that point.
        EngineLoop.Frame(0.02f);
        return model;
    }

    // Mode 103 from the picker, then Play in the multiplayer state: matchmaking and the level scene.
    protected static void Play()
    {
        ModePicker().SwichLevelType(103);
        // The state is set before OnClickPlay is called, so Play takes the multiplayer path. The
        // menu object stays inactive, so UIController's own lifecycle methods do not run around
        // the direct call.
        UIController.controlState = UIControlState.MuiltPlayer;
        GameObject menu = new GameObject("UIController");
        menu.SetActive(false);
        menu.AddComponent<UIController>().OnClickPlay();
        // 0.2 s gives matchmaking and the level scene load time to complete.
        Run(0.2f);
    }

    protected static int LocalBikes()
    {
        // Only bikes owned by this client are counted, so a bike left over from an earlier race
        // would make the count go above one.
        return UnityEngine.Object.FindObjectsOfType<NetworkMotor>().Count(motor => motor.photonView.isMine);
    }

    // The countdown ends, the gas is held and the race is ridden to its distance; the results show.
    protected static MultiSettlement RideToTheFinish()
    {
        GameObject.Find("StartAnimationParent(Clone)").GetComponentInChildren<AnimationTools>().OnAnimationEnd();
        UnityEngine.Object.FindObjectOfType<OperationControl>().OnBikeGasPressed();
        LevelInfo level = LevelManager.instance.curLevel;
        // The loop stops either when the game reaches Finished or after passTime / 0.02 frames.
        // For example, a passTime of 60 allows at most 3000 frames.
        for (int i = 0; i < level.passTime / 0.02f && GameStateManager.state != GameState.Finished; i++)
        {
            EngineLoop.Frame(0.02f);
        }
        // This assertion confirms the loop ended because the distance was reached, not because the
        // frame budget ran out.
        Assert.True(BikeControlEx.instance.posZ >= level.distance);
        return UnityEngine.Object.FindObjectOfType<MultiSettlement>();
    }

    protected static MultiSettlement Results()
    {
        // This results panel is not part of the HUD, so ShowContent can be called on it with
        // chosen values and no race.
        MultiSettlement results = Fill(new GameObject("MultiContent").AddComponent<MultiSettlement>());
        results.completeImg = new GameObject("Complete").AddComponent<UIScaler>();
        return results;
    }

    [Fact]
    public void PlayInMultiplayerRacesTheChosenModeAgainstTheOtherClientAndCreditsTheGold()
    {
        StartGarage();
        RaceScene();
        PlayerData.instance.playerName = "Me";
        PlayerData.instance.lastLevelType = (int)LevelType.MUILTPLAYER;
        // Holding one unlock key lets mode 103 be chosen without level 10; the picker test shows
        // the key being spent.
        PlayerData.instance.unlockMotorKey = 1;
        Play();

        // Connected, the random join failed, a room for two was made and the level scene loaded.
        Assert.Equal("Grass_Noon", SceneManager.GetActiveScene().name);
        LevelInfo level = LevelManager.instance.curLevel;
        Assert.Equal(1031, level.id);
        Assert.Equal(TrackType.Two, level.trackType);
        Assert.Equal(1, level.roadblock);
        Hashtable mine = PhotonNetwork.player.CustomProperties;
        Assert.Equal(PlayerData.instance.curUseVehicle, mine["vehicle"]);
        Assert.Equal(0, mine["lane"]);
        Assert.Equal("Me", mine["playerName"]);
        Assert.Equal(3, mine["rank"]);
        NetworkMotor myBike = UnityEngine.Object.FindObjectOfType<NetworkMotor>();
        Assert.True(myBike.photonView.isMine);
        // Lane 0 spawns at x 1.82; the second-player test shows lane 1 at x 5.43.
        Assert.Equal(new Vector3(1.82f, 0, 6), myBike.transform.position);

        // The loading bar ends and the wait window counts one player.
        Run(2.5f);
        WaitOtherUsers wait = UnityEngine.Object.FindObjectOfType<WaitOtherUsers>();
        Assert.Equal("Connected users 1/2", wait.txt_connectednum.text);
        // The local bike stays hidden while the wait window is open.
        Assert.False(LevelManager.instance.localMotor.activeSelf);
        Run(1f);
        Assert.Equal("Me", wait.playerNames[0].text);

        PhotonPlayer rival = PhotonNetwork.AddRemotePlayer("Rival", Props(2, 1, "Rival", 3, 0f));
        Run(1.1f);
        Assert.Equal("Rival", wait.playerNames[1].text);
        Assert.Equal("Ready Go !", wait.txt_time.text);
        Run(3.5f);
        // The == comparison uses Unity's overloaded equality, so a destroyed window compares equal
        // to null.
        Assert.True(wait == null);
        Assert.True(LevelManager.instance.localMotor.activeSelf);
        Assert.Equal(GameState.Running, GameStateManager.state);

        // The rival finished first; this player comes second.
        rival.SetCustomProperties(new Hashtable { { "rank", 1 }, { "time", 61.2f } });
        int gold = PlayerData.instance.gold;
        MultiSettlement results = Results();
        // The arguments are 10 collected gold, a distance of 2.5 and a time of 70.04 s, which is
        // shown as "70s".
        results.ShowContent(true, 10, 2.5f, 70.04f);
        Assert.Equal("3000", results.rankgold.text);
        // The credited gold equals the displayed total, whatever that total is.
        Assert.Equal(gold + int.Parse(results.totalgold.text), PlayerData.instance.gold);
        Assert.Equal(new[] { "Rival", "Me" }, new[] { results.nametxts[0].text, results.nametxts[1].text });
        Assert.Equal("70s", results.scoretxts[1].text);
        AssertNoErrors();
    }

    // Race 1 is ridden to its finish and left from the results; race 2 is left from the wait window;
    // race 3 starts. Each race has its own local bike in the race scene.
    [Fact]
    public void ARaceEndsAtItsFinishAndEveryLaterRaceHasItsOwnBike()
    {
        StartGarage();
        RaceScene();
        PlayerData.instance.lastLevelType = (int)LevelType.MUILTPLAYER;
        PlayerData.instance.unlockMotorKey = 1;
        Play();
        Assert.Equal(1, LocalBikes());
        Run(2.5f);
        PhotonNetwork.AddRemotePlayer("Rival", Props(2, 1, "Rival", 3, 0f));
        Run(4.5f);
        int gold = PlayerData.instance.gold;
        MultiSettlement results = RideToTheFinish();
        // With no rival finish published, this client takes rank 1, and rank 1 pays 5000 instead
        // of 3000.
        Assert.Equal(1, PhotonNetwork.player.CustomProperties["rank"]);
        Assert.Equal("5000", results.rankgold.text);
        Assert.Equal(gold + int.Parse(results.totalgold.text), PlayerData.instance.gold);
        // Leaving from the results returns to the entry scene, and the next Play must start a
        // fresh race from there.
        UIManager.instance.hud.BackToEntryScene();
        Run(0.1f);

        Play();
        Assert.Equal("Grass_Noon", SceneManager.GetActiveScene().name);
        Assert.Equal(1, LocalBikes());
        Run(2.5f);
        // Backing out of the wait window also ends the race; the third race below checks that the
        // bike count is still one and that the race can start.
        UnityEngine.Object.FindObjectOfType<WaitOtherUsers>().OnClickBack();
        Run(0.1f);
        Assert.Equal("StartGarage", SceneManager.GetActiveScene().name);

        Play();
        Assert.Equal(1, LocalBikes());
        Run(2.5f);
        PhotonNetwork.AddRemotePlayer("Rival", Props(2, 1, "Rival", 3, 0f));
        Run(4.5f);
        Assert.True(LevelManager.instance.localMotor.activeSelf);
        Assert.Equal(GameState.Running, GameStateManager.state);
        AssertNoErrors();
    }

    // The other client's room is open when Play is pressed: this client joins it as the second
    // player, follows its level, races on lane 1 and is ranked after the other client's finish.
    [Fact]
    public void ASecondPlayerJoinsTheOpenRoomRacesOnLaneOneAndIsRankedAfterTheFirstFinisher()
    {
        StartGarage();
        RaceScene();
        PlayerData.instance.playerName = "Me";
        PlayerData.instance.lastLevelType = (int)LevelType.MUILTPLAYER;
        PlayerData.instance.unlockMotorKey = 1;
        // Opening the rival's room beforehand means Play's random join succeeds, so this client
        // joins as the second player instead of becoming the master.
        PhotonPlayer rival = PhotonNetwork.OpenRemoteRoom("Rival", Props(2, 0, "Rival", 3, 0f), "Grass_Noon");
        Play();

        Assert.Equal("Grass_Noon", SceneManager.GetActiveScene().name);
        Assert.False(PhotonNetwork.isMasterClient);
        Assert.Equal(new[] { "Rival", "Me" }, PhotonNetwork.playerList.Select(p => (string)p.CustomProperties["playerName"]));
        // The joining client takes the lane that the master's lane 0 leaves free.
        Assert.Equal(1, PhotonNetwork.player.CustomProperties["lane"]);
        Assert.Equal(1, LocalBikes());
        Assert.Equal(5.43f, UnityEngine.Object.FindObjectOfType<NetworkMotor>().transform.position.x);

        Run(2.5f);
        WaitOtherUsers wait = UnityEngine.Object.FindObjectOfType<WaitOtherUsers>();
        Run(4.5f);
        Assert.True(wait == null);
        Assert.True(LevelManager.instance.localMotor.activeSelf);
        Assert.Equal(GameState.Running, GameStateManager.state);

        rival.SetCustomProperties(new Hashtable { { "rank", 1 }, { "time", 61.2f } });
        MultiSettlement results = RideToTheFinish();
        // Rank 2 follows from the rival's rank 1, which was already set on its properties.
        Assert.Equal(2, PhotonNetwork.player.CustomProperties["rank"]);
        Assert.Equal("3000", results.rankgold.text);
        Assert.Equal(new[] { "Rival", "Me" }, new[] { results.nametxts[0].text, results.nametxts[1].text });
        Assert.Equal("61.2s", results.scoretxts[0].text);
        Assert.Equal(1, LocalBikes());
        AssertNoErrors();
    }

    [Fact]
    public void ModePickerUnlocksByKeyThenByLevelAndAsksPurchase23OtherwiseKeepingTheSelection()
    {
        StartGarage();
        WindowRoot();
        // The purchase dialog window is made available so that the picker can ask for purchase 23.
        Fill(WindowPrefab<UICommonWnd>("PayBackWindowPanel"));
        PlayerData.instance.unlockMotorKey = 1;
        MuiltPlayerLevelModel picker = ModePicker();
        // Mode 101 is open from the start. Modes are indexed from 101, so mode 102 uses locks[1]
        // and mode 103 uses needlvs[2].
        Assert.True(PlayerData.instance.IsUnlockSpecilMark(101));

        picker.SwichLevelType(102);
        Assert.True(PlayerData.instance.IsUnlockSpecilMark(102));
        // The single key is spent on the first locked mode chosen, which here is 102.
        Assert.Equal(0, PlayerData.instance.unlockMotorKey);
        Assert.Equal(102, PlayerData.instance.lastMuiltPlayerlevel);
        Assert.False(picker.locks[1].gameObject.activeSelf);

        // No key and level 10 not reached: purchase 23, which the store answers unpaid.
        picker.SwichLevelType(103);
        Assert.True(PlayerData.instance.muiltplayerGetkey);
        Assert.Equal(103, picker._unLockModelInfo.mark);
        // Running the loop lets the store answer unpaid; the pending-key flag is cleared and the
        // selection stays at 102.
        Run(0.2f);
        Assert.False(PlayerData.instance.muiltplayerGetkey);
        Assert.False(PlayerData.instance.IsUnlockSpecilMark(103));
        Assert.Equal(102, PlayerData.instance.lastMuiltPlayerlevel);
        Assert.True(picker.needlvs[2].gameObject.activeSelf);

        // At player level 10 the mode opens for free (the picker reads the level when it opens).
        PlayerData.instance.playerExp = 45000;
        picker = ModePicker();
        Assert.False(picker.needlvs[2].gameObject.activeSelf);
        picker.SwichLevelType(103);
        Assert.True(PlayerData.instance.IsUnlockSpecilMark(103));
        Assert.Equal(103, PlayerData.instance.lastMuiltPlayerlevel);
        // Reaching level 10 opens only mode 103; mode 104 stays locked.
        Assert.False(PlayerData.instance.IsUnlockSpecilMark(104));
        AssertNoErrors();
    }

    [Fact]
    public void FirstFinisherTakesRankOnePublishesItAndIsCreditedTheCoefficientGold()
    {
        StartGarage();
        // Here a room is created directly, with no race scene, and 0.1 s lets the creation
        // complete before properties are set.
        PhotonNetwork.CreateRoom(null, new RoomOptions { MaxPlayers = 2 }, null);
        Run(0.1f);
        PhotonNetwork.player.SetCustomProperties(Props(1, 0, "Me", 3, 0f));
        PhotonNetwork.AddRemotePlayer("Rival", Props(2, 1, "Rival", 3, 0f));
        int gold = PlayerData.instance.gold;

        MultiSettlement results = Results();
        // The extra arguments are 4 overtakes and the 3 s and 2 s values that the comment below
        // prices at 5 and 8 gold per second.
        results.ShowContent(true, 10, 2.5f, 63.47f, 4, 3f, 2f);

        // distance 2.5 x 100 + 4 overtakes x 10 + 3 s x 5 + 2 s x 8 + 10 collected (Cfg/GoldSettlement)
        Assert.Equal("331", results.normalgold.text);
        Assert.Equal("5000", results.rankgold.text);
        // 5331 is the 331 of normal gold plus the 5000 paid for rank 1.
        Assert.Equal(gold + 5331, PlayerData.instance.gold);
        Assert.Equal(1, PhotonNetwork.player.CustomProperties["rank"]);
        // The published time is rounded to one decimal: 63.47 becomes 63.5.
        Assert.Equal(63.5f, PhotonNetwork.player.CustomProperties["time"]);
        Assert.Equal(new[] { "Me", "Rival" }, new[] { results.nametxts[0].text, results.nametxts[1].text });
        // The rival still has rank 3 and time 0, so it is listed second and marked unfinished.
        Assert.Equal("Unfinished !", results.scoretxts[1].text);
        Assert.Equal("5000", results.rankgoldtxts[0].text);
        AssertNoErrors();
    }

    [Fact]
    public void OwnersBikeSendsXZAndRotationAndTheOtherClientsCopyEasesThereKeepingItsHeight()
    {
        StartGarage();
        GameObject bike = new GameObject("Bike");
        bike.AddComponent<BikeControlEx>();
        bike.transform.position = new Vector3(3f, 0.5f, 40f);
        bike.transform.rotation = Quaternion.Euler(0, 20f, 0);
        bike.SetActive(false); // only its position and rotation are read here
        GameObject prefab = Resources.Load<GameObject>("Model/Vehicle/Bike_preview");
        prefab.AddComponent<PhotonView>();
        prefab.AddComponent<NetworkMotor>();
        // PhotonNetwork.Instantiate makes an owned bike at the origin, while a plain Instantiate
        // makes an unowned copy at height 2.
        NetworkMotor mine = PhotonNetwork.Instantiate("Model/Vehicle/Bike_preview", Vector3.zero, Quaternion.identity, 0).GetComponent<NetworkMotor>();
        NetworkMotor copy = ((GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(0, 2f, 0), Quaternion.identity)).GetComponent<NetworkMotor>();
        Assert.False(copy.photonView.isMine);

        // A writing stream collects what the owner sends; its contents are then replayed to the
        // copy through a reading stream.
        PhotonStream sent = new PhotonStream(true, null);
        ((IPunObservable)mine).OnPhotonSerializeView(sent, new PhotonMessageInfo());
        ((IPunObservable)copy).OnPhotonSerializeView(new PhotonStream(false, sent.ToArray()), new PhotonMessageInfo());
        // Three seconds gives the copy time to ease toward the received position and rotation.
        Run(3f);

        // The first item sent is the x and z of the BikeControlEx bike, not the position of the
        // NetworkMotor object.
        Assert.Equal(new Vector2(3f, 40f), (Vector2)sent.ToArray()[0]);
        Vector3 p = copy.transform.position;
        // Height is not sent, so the copy keeps its own y of 2. x and z are checked only to one
        // decimal, because they are eased into place.
        Assert.Equal(2f, p.y, 3);
        Assert.Equal(3f, p.x, 1);
        Assert.Equal(40f, p.z, 1);
        Assert.Equal(20f, copy.transform.rotation.eulerAngles.y, 0);
        // The owner's object itself is never moved by the sync.
        Assert.Equal(Vector3.zero, mine.transform.position);
        AssertNoErrors();
    }
}
