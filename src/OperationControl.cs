/*
 * Turns player input into commands on the shared BikeControlEx instance. Each frame, Update reads
 * the accelerometer when the G-sensor controller is selected, smooths that reading and writes it
 * as steering. UI button callbacks set the gas, brake and acceleration values. Update relies on
 * Start having fetched the bike instance first.
 */
using UnityEngine;
using CnControls;
public class OperationControl : MonoBehaviour {

	public static float sensitivity = 0.5f;
	public bool useMouse = false;
	
	public BikeControlEx			bikeControl 	= null;
	
	private float			_tilt = 0;
	private float			_oldTilt = 0;

	bool					_leftButtonPressed 	= false;
	bool					_rightButtonPressed = false;
	bool					_gasPressed			= false;
	float		tiltDamping = 30.0f;
	void Start () {
		bikeControl 	= BikeControlEx.instance ;
	}
	
	void Update() {
		
		switch (GameStateManager.controllerType) 
		{
			case ControllerType.GSensor:
				_tilt = Input.acceleration.x;
				// The tilt is scaled by 4*sensitivity+3, which is 5 at the default 0.5. An x
				// reading of 0.1 gives 0.5, and 0.3 gives 1.5, which is clamped to 1.
				_tilt = Mathf.Clamp (_tilt*( 4.0f *  sensitivity + 3.0f), -1f, 1f);
				// Each frame this moves 30*deltaTime of the way toward the new value: half the gap
				// at 60 fps. At 30 fps or slower, Lerp clamps t to 1 and jumps straight to the
				// reading.
				_tilt = Mathf.Lerp (_oldTilt, _tilt, tiltDamping * Time.deltaTime);
				_oldTilt = _tilt;
				if (LevelManager.instance.isOnCountDown) {
					bikeControl.moveSpeed = bikeControl.baseSpped;
					// _oldTilt was stored before this reset, so smoothing resumes from the real
					// reading once the countdown ends.
					_tilt = 0;
				}
				bikeControl.steerAmount = _tilt;
				break;
			case ControllerType.TouchRound:
			{	
				break;
			}
			case ControllerType.TouchButton:
			{
				break;
			}
		}
		// This is recomputed every frame, so a held brake cancels gas even while the gas button is
		// down.
		bikeControl.gasPressed 	= 	_gasPressed&&!bikeControl.brakePressed;
	}
	
	/*
	 * Function listeners -  registered by UI Buttons in Unity's Engine 
	 */
	 
	public void OnLeftButtonPressed()
	{
		_leftButtonPressed = true ;
	}
	
	public void OnLeftButtonReleased()
	{
		_leftButtonPressed = false;
	}
	
	public void OnRightButtonPressed()
	{
		_rightButtonPressed = true;
	}
	
	public void OnRightButtonReleased()
	{
		_rightButtonPressed = false;
	}
	


	public void BikeAccelForward(float amount)
	{
		bikeControl.accel = amount;
	}
	
	public void BikeAccelBack(float amount)
	{
		bikeControl.accel = amount;
	}
	
	public void BikeSteer(float amount)
	{
	}
	

	public void OnBikeGasPressed()
	{
		_gasPressed = true;
	}
	public void OnBikeGasRelease()
	{
		_gasPressed = false;
	}
	

	public void OnBikeBrakePressed()
	{
		if (PlayerData.instance.newBie) {
			bikeControl.brakePressed = true;
		} else {
			bikeControl.brakePressed 	= true;
			bikeControl.gasPressed 		= false;
		}
	}	
	public void OnBikeBrakeRelease()
	{
		bikeControl.brakePressed = false;
	}
}
