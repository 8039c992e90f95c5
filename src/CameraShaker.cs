/*
 * Shakes the main camera by overriding its worldToCameraMatrix each LateUpdate with a small
 * sine-based offset and tilt, and keeps a sky camera's rotation and field of view in step.
 * ShakeWithSpeed sets the steady targets. CrashWithSpeed and FallShake set the current values
 * directly as a jolt. Every frame the current values ease toward the targets at damping, so a jolt
 * decays back to the steady shake. In the Finished state the targets drop to zero. Start caches
 * both cameras and must run first.
 */
using ClientCore;
using UnityEngine;

public class CameraShaker : MonoBehaviour
{
	public void CrashWithSpeed(float speed)
	{
        // These are current values, not targets, so they decay afterward. For example, speed 200
        // gives amplitude 0.1, rotation 0.2 and phase speed 220.
        this.curShakeAmount = speed * 0.0005f;
        this.curRotationAmount = 0.2f;
        this.curSpeed = speed + 20f;
	}

    public void FallShake(float fallStrength)
    {
        // A fall uses a slow phase: fallStrength 1000 gives amplitude 0.5 but a phase speed of
        // only 1 radian per second.
        this.curShakeAmount = fallStrength * 0.0005f;
        this.curRotationAmount = 0.1f;
        this.curSpeed = fallStrength * 0.001f;
    }

    private static float GetPixelWidth(Transform cachedTransform, Camera cachedCamera)
    {
        Vector3 position = cachedTransform.position;
        Vector3 screenPoint = cachedCamera.WorldToScreenPoint(position - cachedTransform.forward * 0.01f);
        Vector3 neighbourPoint = screenPoint;
        if (screenPoint.x > 0f)
        {
            neighbourPoint -= Vector3.right;
        }
        else
        {
            neighbourPoint += Vector3.right;
        }
        if (screenPoint.y > 0f)
        {
            neighbourPoint -= Vector3.up;
        }
        else
        {
            neighbourPoint += Vector3.up;
        }
        neighbourPoint = cachedCamera.ScreenToWorldPoint(neighbourPoint);
        Vector3 pixelOffset = cachedTransform.InverseTransformPoint(position) - cachedTransform.InverseTransformPoint(neighbourPoint);
        return 1f / pixelOffset.magnitude;
    }

    private void LateUpdate()
	{
		// The sky camera copies the main camera's world rotation into its local rotation, so it
		// turns with the view but does not take the shake.
		this.skyCamTrans.localRotation = this.camTrans.rotation;
		this.skyCamera.fieldOfView = this.cam.fieldOfView;
		if (GameStateManager.state == GameState.Finished)
		{
			this.targetShakeAmount = 0f;
			this.targetRotationAmount = 0f;
		}

        // With damping 8 at 60 frames per second, each frame closes about 13% of the gap between
        // current and target.
        this.curShakeAmount = Mathf.Lerp(this.curShakeAmount, this.targetShakeAmount, Time.deltaTime * this.damping);
        this.curRotationAmount = Mathf.Lerp(this.curRotationAmount, this.targetRotationAmount, Time.deltaTime * this.damping);
        this.curSpeed = Mathf.Lerp(this.curSpeed, this.targetSpeed, Time.deltaTime * this.damping);
		// timer is the shake phase in radians, advancing curSpeed radians per second.
		this.timer += Time.deltaTime * this.curSpeed;
        // The x and z offsets use sine and y uses cosine, each with a ±1 sign, so the offset loops
        // once per 2π of phase.
        this.shakePosition = new Vector3(
			this.mod1 * Mathf.Sin(this.timer) * this.curShakeAmount, 
			this.mod2 * Mathf.Cos(this.timer) * this.curShakeAmount, 
			this.mod3 * Mathf.Sin(this.timer) * this.curShakeAmount);
        this.shakeRotation = 
			Quaternion.Euler(this.mod1 * Mathf.Cos(this.timer) * this.curRotationAmount, 
			                 this.mod2 * Mathf.Sin(this.timer) * this.curRotationAmount, 
			                 this.mod3 * Mathf.Cos(this.timer) * this.curRotationAmount);

        CameraShaker.NormalizeQuaternion(ref this.shakeRotation);
        // Unity's view matrix looks down negative z, so z is scaled by -1. The offset is negated
        // so the view moves as if the camera shifted by +shakePosition.
        this.cam.worldToCameraMatrix = Matrix4x4.TRS(-this.shakePosition, this.shakeRotation, new Vector3(1f, 1f, -1f)) * this.camTrans.worldToLocalMatrix;
		// After one full cycle the phase restarts with new signs. insideUnitSphere components lie
		// in -1..1, and a sign is +1 only above 0.5, so -1 comes up more often.
		if (this.timer > 6.28318548f)
		{
			this.timer = 0f;
			this.seed = Random.insideUnitSphere;
			this.mod1 = ((this.seed.x <= 0.5f) ? -1f : 1f);
			this.mod2 = ((this.seed.y <= 0.5f) ? -1f : 1f);
			this.mod3 = ((this.seed.z <= 0.5f) ? -1f : 1f);
        }
    }

    /// <summary>
    /// Divides all four components by the length; a zero quaternion would give infinite components.
    /// </summary>
    private static void NormalizeQuaternion(ref Quaternion q)
    {
        float lengthSquared = 0f;
        for (int i = 0; i < 4; i++)
        {
            lengthSquared += q[i] * q[i];
        }
        float inverseLength = 1f / Mathf.Sqrt(lengthSquared);
        for (int j = 0; j < 4; j++)
        {
            q[j] *= inverseLength;
        }
    }

    /// <summary>
    /// Builds the rotation from the matrix's z column as forward and its y column as up.
    /// </summary>
    private static Quaternion QuaternionFromMatrix(Matrix4x4 m)
    {
        Vector3 forward = m.GetColumn(2);
        Vector3 upwards = m.GetColumn(1);
        return Quaternion.LookRotation(forward, upwards);
    }

    public void ShakeWithSpeed(float speed)
	{
        // The steady shake is far smaller than a crash jolt: speed 200 gives amplitude 0.001,
        // rotation 0.02 and phase speed 220.
        this.targetShakeAmount = speed * 0.000005f;
        this.targetRotationAmount = 0.02f;
        this.targetSpeed = speed + 20f;
	}

    private void Start()
    {
        this.cam = Camera.main;
        this.camTrans = this.cam.transform;
        this.skyCamera = GameObject.FindGameObjectWithTag("SkyCamera").GetComponent<Camera>();
        this.skyCamTrans = this.skyCamera.transform;
    }

    public float damping = 8f;

    private Camera cam;

    private Transform camTrans;

    private float curRotationAmount;

    private float curShakeAmount;

    private float curSpeed;

    private float mod1;

    private float mod2;

    private float mod3;

    private Vector3 seed;

    private Camera skyCamera;

    private Transform skyCamTrans;

    private Vector3 shakePosition = Vector3.zero;

    private Quaternion shakeRotation = Quaternion.identity;

    /// <summary>
    /// Until ShakeWithSpeed is called, the targets start at 0.1.
    /// </summary>
    private float targetRotationAmount = 0.1f;

    private float targetShakeAmount = 0.1f;

    private float targetSpeed;

    private float timer;
}
