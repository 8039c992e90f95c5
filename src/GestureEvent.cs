/*
 * One frame's input sample (source, phase and screen position), used to carry that frame's input
 * into drag tracking.
 */
using UnityEngine;

public class GestureEvent
{
    public InputType inputType;
    public InputState inputState;
    public Vector2 pos;

    public GestureEvent()
    {
        // Gives the sample a placeholder position for frames where no qualifying input was read.
        pos = new Vector2(-999f, -999f);
    }

    public GestureEvent(Vector3 p, InputType type, InputState state)
    {
        pos = p;
        inputType = type;
        inputState = state;
    }
}
