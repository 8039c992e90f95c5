// Stand-in for Photon PUN classic's PhotonNetwork, Room, RoomOptions and TypedLobby (the Photon
// game server and library are not on this machine). A plain in-process stand-in with one client:
// ConnectUsingSettings -> OnConnectedToMaster on the next frame; JoinRandomRoom finds no room ->
// OnPhotonRandomJoinFailed; CreateRoom -> OnCreatedRoom, then OnJoinedRoom with the local player
// as master client. Callbacks go, as PUN sends them, to every live MonoBehaviour by SendMessage.
// AddRemotePlayer (stand-in only) lets a test or the host bring in the other client. The client's
// state lives with the hidden runner, so it starts over after the engine is reset.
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
        public double time;

        public ClientState()
        {
            SetRoom(null);
        }

        public void SetRoom(Room newRoom)
        {
            room = newRoom;
            players.Clear();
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

    // The local player creates every room here, so it is the master client while in one.
    public static bool isMasterClient
    {
        get { return PhotonHandler.State.room != null; }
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
        // No other client has an open room, so the random join fails (PUN's NoRandomMatchFound).
        PhotonHandler.Post(state => PhotonHandler.Broadcast("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" }));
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

    // Stand-in only: the other client joins the current room with these properties; the room's
    // players change at once and OnPhotonPlayerConnected follows on the next frame.
    public static PhotonPlayer AddRemotePlayer(string name, Hashtable props)
    {
        ClientState state = PhotonHandler.State;
        if (state.room == null)
        {
            throw new System.InvalidOperationException("AddRemotePlayer needs a joined room.");
        }
        PhotonPlayer other = new PhotonPlayer(name);
        if (props != null)
        {
            other.SetCustomProperties(props);
        }
        state.players.Add(other);
        state.playerList = state.players.ToArray();
        PhotonHandler.Post(s => PhotonHandler.Broadcast("OnPhotonPlayerConnected", other));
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
