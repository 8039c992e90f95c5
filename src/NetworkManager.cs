/*
 * Handles matchmaking for two-player rooms. Connect joins at once if already connected; otherwise
 * it connects and waits for OnConnectedToMaster. JoinRoom tries a random room for the level that
 * LevelManager.LoadMultiplayLevel set, and if that fails a new room for two players is created. On
 * joining, the player's vehicle, lane, name, rank and time are stored as properties. The level is then loaded (a joining client
 * follows the master client's load) and onRoomJoined is invoked; MultiplayGameManager spawns the
 * bike in the race scene's Start, and through this callback only while it has none.
 */
using ClientCore;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NetworkManager : Photon.PunBehaviour
{
    #region Private Variables

    //连接服务器的状态
    private bool _isConnecting;

    //一个房间最大玩家数量
    public const byte MAX_PLAYERS_PER_ROOM = 2;

    #endregion

    #region Public Variables

    /// <summary>
    /// MultiplayGameManager.Start assigns this callback.
    /// </summary>
    public Action onRoomJoined = null;

    /// <summary>
    /// This version string is passed to ConnectUsingSettings, and only clients using the same
    /// version are matched together.
    /// </summary>
    string _gameVersion = "1";

    #endregion

    // Use this for initialization
    void Awake()
    {
        // A random join does not need the lobby. Scene syncing lets clients follow the master
        // client's level loads.
        PhotonNetwork.autoJoinLobby = false;
        PhotonNetwork.automaticallySyncScene = true;
    }

    /// <summary>
    /// 开始连接服务器
    /// </summary>
    public void Connect()
    {
        // Setting this flag lets OnConnectedToMaster join a room only after Connect asked for it,
        // and the flag is cleared after the first callback.
        _isConnecting = true;

        if (PhotonNetwork.connected)
        {
            JoinRoom();
        }
        else
        {

            PhotonNetwork.ConnectUsingSettings(_gameVersion);
        }
    }

    public override void OnConnectedToMaster()
    {
        Debug.Log("DemoAnimator/Launcher: OnConnectedToMaster() was called by PUN");
        if (_isConnecting)
        {
            JoinRoom();
        }
        _isConnecting = false;
    }

    private void JoinRoom()
    {
        PhotonPlayer localPlayer = PhotonNetwork.player;
        if (localPlayer != null)
        {
            // Any room already joined is left before searching for another.
            if (PhotonNetwork.room != null)
                PhotonNetwork.LeaveRoom();

            Debug.Log("nickname:" + localPlayer.NickName);
        }

        PhotonNetwork.JoinRandomRoom();
    }

    public override void OnDisconnectedFromPhoton()
    {
        Debug.LogWarning("DemoAnimator/Launcher: OnDisconnectedFromPhoton() was called by PUN");
    }

    public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        Debug.Log("DemoAnimator/Launcher:OnPhotonRandomJoinFailed() was called by PUN. No random room available, so we create one.\nCalling: PhotonNetwork.CreateRoom(null, new RoomOptions() {maxPlayers = 4}, null);");

        RoomOptions roomOptions = new RoomOptions();
        // This room size is the player count that MultiplayGameManager.CheckReady waits for.
        roomOptions.MaxPlayers = MAX_PLAYERS_PER_ROOM;
        PhotonNetwork.CreateRoom(null, roomOptions, null);
    }

    public override void OnJoinedRoom()
    {
        Debug.Log("DemoAnimator/Launcher: OnJoinedRoom() called by PUN. Now this client is in a room.");

        LoadRaceScene("Room");


        if (onRoomJoined != null)
        {
            onRoomJoined();
        }
    }

    /// <summary>
    /// Loads the race scene.
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public void LoadRaceScene(string sceneName)
    {
        // The lane comes from the player count at the moment of joining: the creator sees 1 player
        // and gets lane 0, and the second player sees 2 and gets lane 1.
        SetCustomProperties(PhotonNetwork.player, PlayerData.instance.curUseVehicle, PhotonNetwork.playerList.Length - 1, PlayerData.instance.playerName);


        LevelManager.instance.LoadMultiplayLevel(PhotonNetwork.isMasterClient);
    }

    /// <summary>
    /// 设置自定额属性
    /// </summary>
    private void SetCustomProperties(PhotonPlayer player, int vehicle, int lane, string playerName)
    {
        // Rank 3 and time 0 mean "not finished yet", and MultiSettlement reads them that way.
        ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable { { "vehicle", vehicle }, { "lane", lane }, { "playerName", playerName }, { "rank", 3 }, { "time", 0f } };
        player.SetCustomProperties(hash);
    }
}
