// Stand-in for Photon PUN classic's PhotonHandler (the Photon library is not on this machine): a
// hidden runner kept across scene loads that holds the client's state, delivers the "server's"
// answers on the next frame and advances PhotonNetwork.time; and the broadcast of callbacks to
// every live MonoBehaviour. A new runner (first use, or after the engine was reset) starts a new
// client: disconnected, nothing pending.
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PhotonHandler : MonoBehaviour
{
    private static PhotonHandler s_instance;
    private static PhotonNetwork.ClientState s_state;
    private static readonly List<KeyValuePair<int, Action<PhotonNetwork.ClientState>>> s_queue = new List<KeyValuePair<int, Action<PhotonNetwork.ClientState>>>();

    public static PhotonNetwork.ClientState State
    {
        get
        {
            if (s_instance == null)
            {
                s_queue.Clear();
                s_state = new PhotonNetwork.ClientState();
                GameObject go = new GameObject("PhotonMono");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<PhotonHandler>();
            }
            return s_state;
        }
    }

    public static void Post(Action<PhotonNetwork.ClientState> action)
    {
        _ = State;
        s_queue.Add(new KeyValuePair<int, Action<PhotonNetwork.ClientState>>(Time.frameCount, action));
    }

    public static void Broadcast(string method)
    {
        Broadcast(method, null, false);
    }

    public static void Broadcast(string method, object arg)
    {
        Broadcast(method, arg, true);
    }

    private static void Broadcast(string method, object arg, bool hasArg)
    {
        HashSet<GameObject> seen = new HashSet<GameObject>();
        foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
        {
            GameObject go = behaviour.gameObject;
            if (!seen.Add(go))
            {
                continue;
            }
            if (hasArg)
            {
                go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                go.SendMessage(method, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void Update()
    {
        s_state.time += Time.unscaledDeltaTime;
        int now = Time.frameCount;
        while (s_queue.Count > 0 && s_queue[0].Key < now)
        {
            Action<PhotonNetwork.ClientState> action = s_queue[0].Value;
            s_queue.RemoveAt(0);
            action(s_state);
        }
    }
}
