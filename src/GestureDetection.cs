/*
 * Turns Unity touch and mouse input into the static events on Gesture. Every frame it first relays
 * down, held and up events for each touch, or for the left mouse button when there is no touch. It
 * then builds a single GestureEvent and runs drag tracking on it. The fields _lastPos, _dragged and
 * _dragging carry that drag state from one frame to the next.
 */
using UnityEngine;

public class GestureDetection : MonoBehaviour
{
    private Vector2 _lastPos;
    private bool _dragging;
    private bool _dragged;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


        GestureEvent ge = new GestureEvent();
        //touch input detect
        if (Input.touchCount > 0)
        {
            // This pass relays every touch; the left mouse button is relayed only when there is no
            // touch, so a device that reports a touch as both raises one event per press.
            foreach (Touch tc in Input.touches)
            {
                if (tc.phase == TouchPhase.Began)
                {
                    Gesture.OnTouchDown(tc.position);
                }
                else if (tc.phase == TouchPhase.Ended)
                {
                    Gesture.OnTouchUp(tc.position);
                }
                else
                {
                    Gesture.OnTouch(tc.position);
                }
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            Gesture.OnTouchDown(Input.mousePosition);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Gesture.OnTouchUp(Input.mousePosition);
        }
        else if (Input.GetMouseButton(0))
        {
            Gesture.OnTouch(Input.mousePosition);
        }

        //detect touches
        if (Input.touchCount == 1)
        {
            InputState state;
            var tc = Input.touches[0];
            if (tc.phase == TouchPhase.Began)
            {
                state = InputState.Down;
            }
            else if (tc.phase == TouchPhase.Ended)
            {
                state = InputState.Up;
            }
            else
            {
                state = InputState.On;
            }
            ge = new GestureEvent(tc.position, InputType.Touch, state);
        }
        else if (Input.touchCount == 0)
        {
            //detect buttons
            if (Input.GetMouseButtonDown(0))
            {
                ge = new GestureEvent(Input.mousePosition, InputType.Mouse1, InputState.Down);
            }
            else if (Input.GetMouseButton(0))
            {
                ge = new GestureEvent(Input.mousePosition, InputType.Mouse1, InputState.On);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                ge = new GestureEvent(Input.mousePosition, InputType.Mouse1, InputState.Up);
            }
            else if (Input.GetMouseButtonDown(1))
            {
                ge = new GestureEvent(Input.mousePosition, InputType.Mouse2, InputState.Down);
            }
            else if (Input.GetMouseButton(1))
            {
                ge = new GestureEvent(Input.mousePosition, InputType.Mouse2, InputState.On);
            }
            else if (Input.GetMouseButtonUp(1))
            {
                ge = new GestureEvent(Input.mousePosition, InputType.Mouse2, InputState.Up);
            }
        }

        //adjust pre pos data.
        if (ge.inputType != InputType.None)
        {

            if (ge.inputState == InputState.Down)
            {
                // A press records the start position and arms tracking, so the first held frame
                // can already measure movement.
                _lastPos = ge.pos;
                _dragged = true;
            }

            //Mouse ON
            if (ge.inputState == InputState.On)
            {
                var curPos = ge.pos;
                // After a held frame with no movement, _dragged is cleared, and the next held
                // frame only re-arms tracking without sending a drag. Example: down at (100,0),
                // held at (100,0) clears it, held at (110,0) re-arms it, and held at (120,0) sends
                // a delta of (10,0).
                if (!_dragged)
                {
                    _dragged = true;
                }
                else
                {
                    var dir = curPos - _lastPos;
                    if (Mathf.Abs(dir.magnitude) > 0)
                    {
                        _dragging = true;

                        // The drag type is 0 for touch, 1 for the left mouse button and 2 for the
                        // right.
                        int type = 0;
                        if(ge.inputType == InputType.Mouse1)
                        {
                            type = 1;
                        }
                        else if(ge.inputType == InputType.Mouse2)
                        {
                            type = 2;
                        }
                        DragInfo dragInfo = new DragInfo(type, curPos, dir);
                        Gesture.Dragging(dragInfo);
                    }
                    else
                    {
                        _dragged = false;
                    }
                }
                // _lastPos is updated on every held frame, even when no drag is sent, so each
                // delta covers only one frame.
                _lastPos = ge.pos;
            }

            //End of the drag gesture.
            if (ge.inputState == InputState.Up)
            {
                // DraggingEnd fires only if a drag was actually sent during this press. A tap
                // produces touch events but no drag events.
                if (_dragging)
                {
                    _dragging = false;
                    Gesture.DraggingEnd(ge.pos);
                }
                if (_dragged)
                {
                    _dragged = false;
                }
            }
        }
	}
}
