/*
 * Keeps the other client's copy of a bike following its owner. The owner writes the x and z from
 * BikeControlEx, plus its rotation, into the Photon stream. Remote copies read these values and in
 * FixedUpdate ease towards them, keeping the height captured in Awake. The owner's copy can also
 * be moved by the W, A, S and D keys.
 */
using UnityEngine;

public class NetworkMotor : Photon.PunBehaviour, IPunObservable {
    Rigidbody _rigidBody;
    BikeControlEx _motorControl;

    float _posY;

    /// <summary>
    /// Here x holds the world x and y holds the world z.
    /// </summary>
    private Vector2 _realPosition;
    private Quaternion _realRotation;

    void Awake()
    {
        _motorControl = BikeControlEx.instance;
        _posY = transform.position.y;
    }

    void Update()
    {
        if (!photonView.isMine)
        {
            return;
        }
        Vector3 pos = this.transform.position;
        if (Input.GetKey(KeyCode.W))
        {
            // Each key moves the position by 1 unit per frame held, with W and S acting on the
            // world y axis.
            pos.y = pos.y + 1;
        }
        if (Input.GetKey(KeyCode.S))
        {
            pos.y = pos.y - 1;
        }
        if (Input.GetKey(KeyCode.A))
        {
            pos.x = pos.x - 1;
        }
        if (Input.GetKey(KeyCode.D))
        {
            pos.x = pos.x + 1;
        }
        transform.position = pos;
    }


    void IPunObservable.OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // The sent values come from the BikeControlEx singleton, not from this object's own
            // transform.
            stream.SendNext(new Vector2(_motorControl.posX, _motorControl.posZ));
            stream.SendNext(_motorControl.transform.rotation);
        }
        else
        {
            // Values must be read in the same order they were written: position first, then
            // rotation.
            _realPosition = (Vector2)stream.ReceiveNext();
            _realRotation = (Quaternion)stream.ReceiveNext();
        }
    }

    void FixedUpdate()
    {
        if (!photonView.isMine)
        {
            Vector3 targetPosition = new Vector3(_realPosition.x, _posY, _realPosition.y);
            // Inside FixedUpdate, deltaTime is the fixed step. With a step of 0.02, each step
            // covers 8% of the remaining gap.
            this.transform.position = Vector3.Lerp(this.transform.position, targetPosition, Time.deltaTime * 4);
            this.transform.rotation = Quaternion.Lerp(transform.rotation, _realRotation, Time.deltaTime * 4);
        }
    }
}
