/*
 * Forwards raw input to any subscriber through static events. GestureDetection, which Unity adds
 * automatically through RequireComponent, reads touch and mouse input each frame and calls the
 * static methods here. Each method checks its event for null first, so input with no listeners is
 * ignored.
 */
using UnityEngine;

[RequireComponent(typeof(GestureDetection))]
public class Gesture : MonoBehaviour {
    public delegate void DraggingHandler(DragInfo dragInfo);
    public delegate void DraggingEndHandler(Vector2 pos);
    public delegate void TouchHandler(Vector2 pos);
    public delegate void TouchDownHandler(Vector2 pos);
    public delegate void TouchUpHandler(Vector2 pos);
    public static event DraggingHandler onDraggingEvent;
    public static event DraggingEndHandler onDraggingEndEvent;
    public static event TouchHandler onTouch;
    public static event TouchDownHandler onTouchDown;
    public static event TouchUpHandler onTouchUp;

    public static Gesture gesture;



    /// <summary>
    /// Dragging gesture event
    /// </summary>
    /// <param name="dragInfo"></param>
    public static void Dragging(DragInfo dragInfo)
    {
        if (onDraggingEvent != null)
        {
            onDraggingEvent(dragInfo);
        }
    }

    /// <summary>
    /// Raised only after at least one Dragging call; the position is where the touch or button was
    /// released.
    /// </summary>
    public static void DraggingEnd(Vector2 pos)
    {
        if (onDraggingEndEvent != null)
        {
            onDraggingEndEvent(pos);
        }
    }

    /// <summary>
    /// Raised every frame while a touch or mouse button stays down. For touches this also covers
    /// the Stationary and Canceled phases.
    /// </summary>
    public static void OnTouch(Vector2 pos)
    {
        if (onTouch != null)
        {
            onTouch(pos);
        }
    }

    public static void OnTouchDown(Vector2 pos)
    {
        if (onTouchDown != null)
        {
            onTouchDown(pos);
        }
    }

    public static void OnTouchUp(Vector2 pos)
    {
        if (onTouchUp != null)
        {
            onTouchUp(pos);
        }
    }

}
