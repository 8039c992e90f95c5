/*
 * Drives the main camera in LateUpdate so it trails parentTrans while riding, widening the field
 * of view with bike speed and swaying sideways with strafe. Push and ShowEnd hand the camera to
 * the "Head" object by parenting it there. Push plays one of three crash clips. ShowEnd tweens the
 * head forward and sets end, after which LateUpdate only eases the field of view back to 60. Reset
 * unparents the camera and parks the head away from the road. Start caches the camera, head and
 * bike, so it must run before any public call.
 */
using PathologicalGames;
using System;
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    private Camera _mainCamera;
    private Transform _trans;
    private GameObject _headObj;
    private Rigidbody _headRigid;
    private Transform _headTrans;
    private float _currentLookAngle;
    private BikeControlEx _motorControl;
    public Transform parentTrans;
    private Animation _crashAnimation;
    private float _forwardDistance;
    private float _crashCameraMoveSpeed;
    public const float ROTATION_TIME = 2f;
    private float _rotationTime;
    private float currentLookAngle;
    private float targetLookAngle;
    public float oldStrafeX;
    private bool end;
    private float crashHorMoveSpeed = 10f;
    private float crashVecMoveSpeed = 15f;
    public float strafeDamping = 3.5f;
    public float pitch = 1f;

    private void Start()
    {
        this._mainCamera = Camera.main;
        this._trans = this._mainCamera.transform;
        this._headObj = GameObject.FindGameObjectWithTag("Head");
        this._headTrans = this._headObj.transform;
        this._headRigid = this._headObj.GetComponent<Rigidbody>();
        this._motorControl = base.GetComponent<BikeControlEx>();
        this._crashAnimation = Camera.main.GetComponent<Animation>();
    }

    private void LateUpdate()
    {
        // Once end is set, following stops for good, and only the field of view relaxes to 60.
        if (this.end)
        {
            this._mainCamera.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 60f, 10f * Time.deltaTime);
        }
        else if (!BikeControlEx.instance.crash)
        {
            // The target forward offset is speedKmh times 0.001, capped at 0.15: 100 km/h gives
            // 0.1, and 200 km/h would give 0.2 but is capped at 0.15.
            float forwardScale = 1E-05f;
            float targetForwardDistance = 100f * this._motorControl.speedKmh * forwardScale;
            targetForwardDistance = Mathf.Min(targetForwardDistance, 0.15f);
            // The offset only grows toward the target while braking, at rate 4.5. Otherwise it
            // drifts back to zero at the slower rate 0.5.
            if (BikeControlEx.instance.brakePressed)
            {
                this._forwardDistance = Mathf.Lerp(this._forwardDistance, targetForwardDistance, 4.5f * Time.deltaTime);
            }
            else
            {
                this._forwardDistance = Mathf.Lerp(this._forwardDistance, 0f, 0.5f * Time.deltaTime);
            }
            // The field of view is moveSpeed times 0.0333 plus 60, clamped to 60..70. For example,
            // moveSpeed 150 gives about 65, and about 300 or more reaches the 70 cap.
            Camera.main.fieldOfView = Mathf.Clamp(BikeControlEx.instance.moveSpeed * 0.0333f + 60f, 60f, 70f);
            // Each degree of field of view above 60 adds 1/120 to the forward push, so 66 adds
            // 0.05 on top of _forwardDistance.
            float forwardPush = this._forwardDistance + (Camera.main.fieldOfView - 60f) / 120f;
            Vector3 offset = new Vector3(0f, 0f, forwardPush);
            // Strafe is limited to ±0.18. Then 0.004 per degree of look angle is added, using the
            // look angle from the previous frame because it is only updated further down.
            float targetStrafeX = Mathf.Clamp(this._motorControl.strafe, -0.18f, 0.18f);
            targetStrafeX += this.currentLookAngle * 0.004f;
            this.oldStrafeX = Mathf.Lerp(this.oldStrafeX, targetStrafeX, this.strafeDamping * Time.deltaTime);
            // Only the roll of this blended rotation survives, because pitch is forced to 10 and
            // yaw to the look angle below.
            Quaternion rotation = Quaternion.Lerp(this._trans.rotation, this.parentTrans.rotation, this.strafeDamping * Time.deltaTime);
            Vector3 eulerAngles = rotation.eulerAngles;
            this.currentLookAngle = Mathf.Lerp(this.currentLookAngle, this.targetLookAngle, 4f * Time.deltaTime);
            eulerAngles.x = 10f;
            eulerAngles.y = this.currentLookAngle;
            rotation.eulerAngles = eulerAngles;
            this._trans.rotation = rotation;
            // Height follows the parent exactly, x adds the smoothed sideways sway, and z adds the
            // forward push. offset.x is always zero here.
            this._trans.position = new Vector3(this.parentTrans.position.x + this.oldStrafeX + offset.x, this.parentTrans.position.y, this.parentTrans.position.z + offset.z);
        }
        else
        {
            this._mainCamera.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 60f, 10f * Time.deltaTime);
        }
    }

    public void Reset()
    {
        // Unparenting lets LateUpdate place the camera freely again. The head is parked far behind
        // the start at (0, 5, -100).
        this._trans.parent = null;
        this._trans.position = this.parentTrans.position;
        this._trans.rotation = this.parentTrans.rotation;
        this._headTrans.position = new Vector3(0f, 5f, -100f);
        this._headTrans.rotation = Quaternion.identity;
    }

    public void Push()
    {
        this._rotationTime = 2f;
        // The head is moved under the camera at ground height with no rotation before the camera
        // is parented to it, so the crash clip plays around that spot.
        Vector3 position = this._trans.position;
        position.y = 0f;
        this._headTrans.position = position;
        this._headTrans.rotation = Quaternion.identity;
        string[] crashClips = new string[]
        {
            "Main Cam Animation",
            "Main Cam Animation2",
            "Main Cam R Animation"
        };
        this._trans.parent = this._headTrans;
        // Random.Range with int bounds excludes 3, so each of the three clips can be picked.
        this._crashAnimation.Play(crashClips[UnityEngine.Random.Range(0, 3)]);
    }

    public void ShowEnd()
    {
        this.end = true;
        Vector3 position = this._trans.position;
        this._headTrans.position = position;
        this._headTrans.rotation = Quaternion.identity;
        this._trans.parent = this._headTrans;
        // Because the camera is parented to the head, tweening the head carries the camera. The
        // head moves forward by moveSpeed times 2 over 10 seconds, easing out; moveSpeed 100 means
        // 200 units.
        iTween.MoveTo(this._headTrans.gameObject, iTween.Hash(new object[]
        {
            "position",
            new Vector3(this._headTrans.position.x, this._headTrans.position.y, this._headTrans.position.z + BikeControlEx.instance.moveSpeed * 2f),
            "delay",
            0f,
            "easetype",
            "easeOutExpo",
            "time",
            10f
        }));
    }

    public void Crash()
    {
    }
}
