/*
 * Spawns the local player's networked bike and starts the race once both players are present. The
 * master client and a joining client both spawn in Start, as the race scene comes up after they
 * joined; the onRoomJoined callback spawns only while no bike is spawned yet. CreateMotor places
 * the bike on the lane stored in the player's properties and resets the poll timer. While the
 * level scene is active and loaded,
 * Update calls CheckReady at most once per MAX_CHECK_READY_TIME seconds of Photon time. When two
 * players are in the room it stops polling and runs BeginRaceAfterDelay, which waits three seconds, closes the
 * waiting window, activates the local motor and starts the countdown.
 */
using ClientCore;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MultiplayGameManager : Photon.PunBehaviour
{
    /// <summary>
    /// Holds the Photon time of the last readiness check, stored as a float.
    /// </summary>
    private float _startCheckReadyTime;
    public const float MAX_CHECK_READY_TIME = 1.0f;

    public Text txtPlayerCount;
    public Text txtRtt;

    //测试用
    public GameObject playerPrefab;
    GameObject _localPlayer;

    public string curSceneName { get; set; }

    /// <summary>
    /// Once this is true, Update stops polling, so StartRace runs only once.
    /// </summary>
    public bool _isReady = false;

    void Awake()
    {
        curSceneName = "Room";
    }


    // Update is called once per frame
    void Update()
    {
        if (SceneManager.GetActiveScene().name.Equals(LevelManager.instance.curSceneName)
            && !LevelManager.instance.isLoading)
        {
            //检测其他玩家是否已加载完成
            if (PhotonNetwork.time - _startCheckReadyTime >= MAX_CHECK_READY_TIME && !_isReady)
            {
                //检测比赛是否开始
                CheckReady();
                // Resetting the timer puts the next check at least one second later.
                _startCheckReadyTime = (float)PhotonNetwork.time;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        TSingletonn<NetworkManager>.Instance.onRoomJoined = () =>
        {
            Debug.Log("onRoomJoined");
            // This guards against spawning a second bike when Start already spawned one.
            if(_localPlayer == null)
            {
                CreateMotor();
            }
        };

        Debug.Log("OnStart");
        if (PhotonNetwork.room != null)
        {
            CreateMotor();
        }
    }

    public override void OnPhotonPlayerConnected(PhotonPlayer other)
    {
        Debug.Log("OnPhotonPlayerConnected() " + other.NickName); // not seen if you're the player connecting


        if (PhotonNetwork.isMasterClient)
        {
            Debug.Log("OnPhotonPlayerConnected isMasterClient " + PhotonNetwork.isMasterClient);
        }
    }

    public override void OnPhotonPlayerDisconnected(PhotonPlayer other)
    {
        Debug.Log("OnPhotonPlayerDisconnected() " + other.NickName); // seen when other disconnects


        if (PhotonNetwork.isMasterClient)
        {
            Debug.Log("OnPhotonPlayerDisonnected isMasterClient " + PhotonNetwork.isMasterClient);

        }
    }

    public void CreateMotor()
    {
        Debug.Log("Create Motor");


        ExitGames.Client.Photon.Hashtable playerProperty = PhotonNetwork.player.CustomProperties;
        int vehicle = (int)playerProperty["vehicle"];
        int lane = (int)playerProperty["lane"];

        VehicleCfgInfo vehicleInfo = VehicleManager.instance.GetVehicleInfo(vehicle);

        // PhotonNetwork.Instantiate loads this path by name, so the prefab must sit in a Resources
        // folder.
        string prefabPath = "Model/Vehicle/" + vehicleInfo.prefab + "_preview";

        float laneX = TrafficManager.Instance.GetTrafficSegment().lanes[lane];
        // The bike is spawned at y 0 and z 6, using the lane's x position, in group 0.
        _localPlayer = PhotonNetwork.Instantiate(prefabPath, new Vector3(laneX, 0, 6), Quaternion.identity, 0);
        _startCheckReadyTime = (float)PhotonNetwork.time;
    }

    /// <summary>
    /// 检查是否准备好
    /// </summary>
    void CheckReady()
    { 
        // Exactly two players matches the room size that NetworkManager sets.
        if (PhotonNetwork.playerList.Length == NetworkManager.MAX_PLAYERS_PER_ROOM)
        {
            _isReady = true;
            StartRace();
        }
    }

    /// <summary>
    /// 开始比赛
    /// </summary>
    void StartRace()
    {
        StartCoroutine(BeginRaceAfterDelay());
    }

    /// <summary>
    /// 准备比赛
    /// </summary>
    IEnumerator BeginRaceAfterDelay()
    {
        //倒数3秒后开始比赛
        yield return new WaitForSeconds(3);
        ClientCore.TSingleton<ClientCore.UIManagerT>.Singleton.DestroyWindow("WaitOtherPlayer");

        // The camera shaker is turned off while the motor is activated and the countdown begins,
        // then turned back on.
        Camera.main.gameObject.GetComponent<CameraShaker>().enabled = false;

        LevelManager.instance.localMotor.SetActive(true);

        LevelManager.instance.StartCountDown();

        Camera.main.gameObject.GetComponent<CameraShaker>().enabled = true;
    }

    //离开房间
    public void LeaveRoom()
    {
        PhotonNetwork.LeaveRoom();
        SceneManager.LoadScene("Start");
    }
}
