// Stand-in for Photon PUN classic's PhotonNetwork, Room, RoomOptions and TypedLobby (the Photon
// game server and library are not on this machine). A plain in-process stand-in with one client:
// ConnectUsingSettings -> OnConnectedToMaster on the next frame; JoinRandomRoom joins the other
// client's open room, if there is one, -> OnJoinedRoom with the other client as master, both
// players listed and (with automaticallySyncScene) the room's level loaded; with no open room ->
// OnPhotonRandomJoinFailed; CreateRoom -> OnCreatedRoom, then OnJoinedRoom with the local player
// as master client. Callbacks go, as PUN sends them, to every live MonoBehaviour by SendMessage.
// Stand-in only: OpenRemoteRoom lets a test or the host give the other client an open room, and
// AddRemotePlayer brings the other client into this client's room. The client's state lives with
// the hidden runner, so it starts over after the engine is reset.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork
{
    internal class ClientState
    {
        public bool connected;
        public PhotonPlayer player = new PhotonPlayer(string.Empty);
        public Room room;
        public readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
        public PhotonPlayer[] playerList;
        public PhotonPlayer master;
        public PhotonPlayer openRoomMaster;
        public string openRoomLevel;
        public double time;

        public ClientState()
        {
            SetRoom(null);
        }

        public void SetRoom(Room newRoom, PhotonPlayer roomMaster = null)
        {
            room = newRoom;
            master = roomMaster ?? player;
            players.Clear();
            if (master != player)
            {
                players.Add(master);
            }
            players.Add(player);
            playerList = players.ToArray();
        }
    }

    public static bool autoJoinLobby = true;

    public static bool automaticallySyncScene;

    public static bool connected
    {
        get { return PhotonHandler.State.connected; }
    }

    public static PhotonPlayer player
    {
        get { return PhotonHandler.State.player; }
    }

    public static Room room
    {
        get { return PhotonHandler.State.room; }
    }

    // One cached array, the same object on every read until the room's players change.
    public static PhotonPlayer[] playerList
    {
        get { return PhotonHandler.State.playerList; }
    }

    // The local player is the master client in a room it created, not in one it joined.
    public static bool isMasterClient
    {
        get { return PhotonHandler.State.room != null && PhotonHandler.State.master == PhotonHandler.State.player; }
    }

    // Server time in seconds: here a clock that advances with the frames (unscaled).
    public static double time
    {
        get { return PhotonHandler.State.time; }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        PhotonHandler.Post(state =>
        {
            state.connected = true;
            PhotonHandler.Broadcast("OnConnectedToMaster");
        });
        return true;
    }

    public static bool JoinRandomRoom()
    {
        PhotonHandler.Post(state =>
        {
            if (state.openRoomMaster == null)
            {
                // No other client has an open room, so the random join fails (PUN's NoRandomMatchFound).
                PhotonHandler.Broadcast("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
                return;
            }
            // The room is full once joined, so it is open no more.
            state.SetRoom(new Room(), state.openRoomMaster);
            state.openRoomMaster = null;
            PhotonHandler.Broadcast("OnJoinedRoom");
            if (automaticallySyncScene)
            {
                LoadLevel(state.openRoomLevel);
            }
        });
        return true;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        PhotonHandler.Post(state =>
        {
            state.SetRoom(new Room());
            PhotonHandler.Broadcast("OnCreatedRoom");
            PhotonHandler.Broadcast("OnJoinedRoom");
        });
        return true;
    }

    public static bool LeaveRoom()
    {
        PhotonHandler.State.SetRoom(null);
        return true;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        GameObject go = (GameObject)Object.Instantiate(prefab, position, rotation);
        PhotonView view = go.GetComponent<PhotonView>();
        if (view == null)
        {
            view = go.AddComponent<PhotonView>();
        }
        view.isMine = true;
        return go;
    }

    public static void LoadLevel(string levelName)
    {
        SceneManager.LoadScene(levelName);
    }

    // Stand-in only: the other client has created a room and loaded levelName in it, and the next
    // JoinRandomRoom joins that room.
    public static PhotonPlayer OpenRemoteRoom(string name, Hashtable props, string levelName)
    {
        ClientState state = PhotonHandler.State;
        state.openRoomMaster = NewPlayer(name, props);
        state.openRoomLevel = levelName;
        return state.openRoomMaster;
    }

    // Stand-in only: the other client joins the current room with these properties; the room's
    // players change at once and OnPhotonPlayerConnected follows on the next frame.
    public static PhotonPlayer AddRemotePlayer(string name, Hashtable props)
    {
        ClientState state = PhotonHandler.State;
        if (state.room == null)
        {
            throw new System.InvalidOperationException("AddRemotePlayer needs a joined room.");
        }
        PhotonPlayer other = NewPlayer(name, props);
        state.players.Add(other);
        state.playerList = state.players.ToArray();
        PhotonHandler.Post(s => PhotonHandler.Broadcast("OnPhotonPlayerConnected", other));
        return other;
    }

    private static PhotonPlayer NewPlayer(string name, Hashtable props)
    {
        PhotonPlayer other = new PhotonPlayer(name);
        if (props != null)
        {
            other.SetCustomProperties(props);
        }
        return other;
    }
}

public class Room
{
}

public class RoomOptions
{
    public byte MaxPlayers;
}

public class TypedLobby
{
}
