// Stand-in for Photon PUN classic's PhotonView, Photon.MonoBehaviour, Photon.PunBehaviour,
// IPunObservable, PhotonStream and PhotonMessageInfo (the Photon library is not on this machine).
using System.Collections.Generic;

public class PhotonView : Photon.MonoBehaviour
{
    // True for the objects this client made with PhotonNetwork.Instantiate; a view added any other
    // way belongs to the other client.
    public bool isMine { get; internal set; }
}

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public class PhotonStream
{
    private readonly List<object> _data;
    private int _read;

    public PhotonStream(bool write, object[] incomingData)
    {
        isWriting = write;
        _data = incomingData == null ? new List<object>() : new List<object>(incomingData);
    }

    public bool isWriting { get; private set; }

    public void SendNext(object obj)
    {
        _data.Add(obj);
    }

    public object ReceiveNext()
    {
        return _data[_read++];
    }

    public object[] ToArray()
    {
        return _data.ToArray();
    }
}

public struct PhotonMessageInfo
{
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }
    }

    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToMaster()
        {
        }

        public virtual void OnDisconnectedFromPhoton()
        {
        }

        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
        }

        public virtual void OnJoinedRoom()
        {
        }

        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
        {
        }

        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
        }
    }
}
