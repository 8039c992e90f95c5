/*
 * Turns a touch's horizontal offset from a reference control into a steering value between -1 and
 * 1, which is written to bikeControl.steerAmount every frame. PlayerStartMove and PlayerEndMove
 * decide whether touches are read at all. When no side is pressed, the value eases back to zero.
 * It is then smoothed and forced to zero during the countdown. This transform is also rotated to
 * mirror the bike's handle rotation.
 */
using UnityEngine;

public class TouchOperationControl : MonoBehaviour {

	public BikeControlEx bikeControl;

	private float _tilt;
	private float _oldTilt = 0;
	private bool _leftButtonPressed = false;
	private bool _rightButtonPressed = false;
	public RectTransform tagRTran;
	public RectTransform controlRTran;
	bool isMove = false;
	float movedis = 0f;
	Quaternion _tagQuaternion;

	float _disTag;
	float _xTag;

	private Vector3 target;

	// Use this for initialization
	void Start () {
		// Anchored positions are treated as coordinates on a 1920-wide layout and scaled to
		// pixels. Example: control at x 300 and tag at x 500 on a 1080-pixel screen gives _disTag
		// = 200 / 1920 * 1080 = 112.5 and _xTag = 168.75.
		_disTag = Mathf.Abs(controlRTran.anchoredPosition.x - tagRTran.anchoredPosition.x) / 1920f * Screen.width;
		_xTag = controlRTran.anchoredPosition.x / 1920f * Screen.width;
		bikeControl = BikeControlEx.instance;
	}




	/// <summary>
	/// Sets the direction flags and clamps the offset to ±_disTag. With the numbers above, pointX
	/// 400 gives min(112.5, 231.25) = 112.5, which becomes full tilt 1.
	/// </summary>
	void MoveDis(float pointX){
		if (pointX > _xTag) {
			_rightButtonPressed = true;
			_leftButtonPressed = false;
			movedis = Mathf.Min (_disTag, pointX - _xTag);
		} else if (pointX < _xTag) {
			_leftButtonPressed = true;
			_rightButtonPressed = false;
			movedis = Mathf.Max(-_disTag, pointX - _xTag);
		} else {
			_leftButtonPressed = false;
			_rightButtonPressed = false;
			movedis = 0f;
		}
	}

	void Update () {

		// Without a touch down nothing steers, as before PlayerStartMove.
		if (isMove && Input.touchCount > 0) {
			// With several touches, only those on the left half of the screen steer, and the last
			// such touch wins.
			if (Input.touchCount > 1) {
				for (int i = 0; i < Input.touchCount; i++) {
					Touch touch = Input.GetTouch (i);
					if (touch.position.x < Screen.width / 2) {
						MoveDis (Input.GetTouch (i).position.x);
					}
				}
			} else {
				MoveDis (Input.GetTouch (0).position.x);
			}
		} else {
			_leftButtonPressed = false;
			_rightButtonPressed = false;
		}

		transform.localRotation = Quaternion.Euler(0f, 0f, -bikeControl.handleRotateAmount);

		switch(GameStateManager.controllerType)
		{
		case ControllerType.Touch:
		{
			// When neither side is pressed, the tilt decays toward zero at 6 units per second; 0.5
			// reaches 0 in about 0.083 s.
			if (_leftButtonPressed == _rightButtonPressed)
			{
				if ( _tilt > 0 ) {
					_tilt = Mathf.Max( 0, _tilt - Time.deltaTime * 6 );
				} else if ( _tilt < 0 ) {
					_tilt = Mathf.Min( 0, _tilt + Time.deltaTime * 6 );
				}
			}
			else
			{
				_tilt = movedis / _disTag;
			}
			break;
		}
		}

		// The lerp factor is 30 * deltaTime, so at 60 fps half of the remaining gap closes each
		// frame. At 30 fps or below the factor reaches 1 and the tilt jumps straight to the
		// target.
		_tilt = Mathf.Lerp( _oldTilt, _tilt, tiltDamping * Time.deltaTime );
		_oldTilt = _tilt;
		
		
		// During the countdown the speed is pinned to baseSpped and steering is zeroed, overriding
		// any touch.
		if(LevelManager.instance.isOnCountDown) {
				bikeControl.moveSpeed = bikeControl.baseSpped;
			_tilt = 0f;
		}
		bikeControl.steerAmount = _tilt;
		
		
		
	}
	private float tiltDamping = 30f;		// Control the responsiveness when the bike leans left or right.
	
	public void PlayerStartMove()
	{
		isMove = true;
	}

	public void PlayerEndMove()
	{
		// The flags are cleared here as well, so steering decays immediately rather than on the
		// next frame.
		isMove = false;
		_leftButtonPressed = false;
		_rightButtonPressed = false;
	}
}
