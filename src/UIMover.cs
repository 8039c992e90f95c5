/*
 * Slides a UI element between its placed position and a spot off to one side. On the first Update
 * it records the current local position as the inside spot and, when startOutside is set, jumps
 * out by the offset for screenOrientation. After that, each frame moves it toward inside or
 * outside as isInside says, at moveSpeed units per second. When it passes the target it snaps to
 * the exact end and sets state. Callers switch direction by setting isInside.
 */
using UnityEngine;

public class UIMover : MonoBehaviour
{

    [HideInInspector]
    public bool isInside = true; // When true, we move inside the screen. when false, we move outside the screen

    public bool hasCustomMovement;

    private bool isInitialied;

    public float moveSpeed = 1000;

    // Control the direction we will move when we are outside the screen
    public ScreenOrientation screenOrientation;
    public bool startOutside; // By default (false), the item will begin inside the screen, set to true to begin outside the screen

    [HideInInspector]
    public MenuItemMoveState state;

    private Transform trans;
    /// <summary>
    /// Default offsets: 500 units sideways for Left and Right, 200 units vertically for Top and
    /// Bottom.
    /// </summary>
    private Vector3 moveRightVec = new Vector3(500, 0, 0);
    private Vector3 moveUpVec = new Vector3(0, 200, 0);
    public float customMoveHorizontal = 500;
    public float customMoveVertical = 200;
    private Vector3 rightVec = new Vector3(1, 0, 0);
    private Vector3 upVec = new Vector3(0, 1, 0);
    private Vector3 startPosition = Vector3.zero;

    private void Start()
    {
        trans = transform;

        // Start runs before the first Update, so custom offsets are in place before the initial
        // outside jump.
        if (hasCustomMovement)
        {
            moveUpVec.y = customMoveVertical;
            moveRightVec.x = customMoveHorizontal;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // startPosition is taken from the position the element has on its first Update, not at
        // Start.
        if (!isInitialied)
        {
            startPosition = trans.localPosition;
            // For example, Left with a start x of 0 places it at x -500, and Top places it 200
            // units above the start.
            if (startOutside)
            {
                switch (screenOrientation)
                {
                    case ScreenOrientation.Left:
                        trans.localPosition = startPosition - moveRightVec;
                        break;
                    case ScreenOrientation.Right:
                        trans.localPosition = startPosition + moveRightVec;
                        break;
                    case ScreenOrientation.Top:
                        trans.localPosition = startPosition + moveUpVec;
                        break;
                    case ScreenOrientation.Bottom:
                        trans.localPosition = startPosition - moveUpVec;
                        break;
                }

                state = MenuItemMoveState.Outside;
            }
            // Without startOutside, state keeps its initial value. An element already at
            // startPosition snaps and becomes Inside on its first moving frame, because the stop
            // check passes at once.
            isInitialied = true;
        }

        if (isInside)
        {
            if (state != MenuItemMoveState.Inside)
            {
                state = MenuItemMoveState.Moving;
                switch (screenOrientation)
                {
                    case ScreenOrientation.Left:
                        // Moving right
                        trans.Translate(rightVec * moveSpeed * Time.deltaTime);
                        if (trans.localPosition.x >= startPosition.x)
                        {
                            // Snapping removes the overshoot of the last step.
                            trans.localPosition = startPosition;
                            state = MenuItemMoveState.Inside;
                        }
                        break;

                    case ScreenOrientation.Right:
                        // Moving left
                        trans.Translate(-rightVec * moveSpeed * Time.deltaTime);
                        if (trans.localPosition.x <= startPosition.x)
                        {
                            trans.localPosition = startPosition;
                            state = MenuItemMoveState.Inside;
                        }
                        break;

                    case ScreenOrientation.Top:
                        // Moving down
                        trans.Translate(-upVec * moveSpeed * Time.deltaTime);
                        if (trans.localPosition.y <= startPosition.y)
                        {
                            trans.localPosition = startPosition;
                            state = MenuItemMoveState.Inside;
                        }
                        break;

                    case ScreenOrientation.Bottom:
                        // Moving up
                        trans.Translate(upVec * moveSpeed * Time.deltaTime);
                        if (trans.localPosition.y >= startPosition.y)
                        {
                            trans.localPosition = startPosition;
                            state = MenuItemMoveState.Inside;
                        }
                        break;
                }
            }
        }
        else
        {
            // Mirrors the inside branch: each side leaves in the direction it came in from.
            if (state != MenuItemMoveState.Outside)
            {
                state = MenuItemMoveState.Moving;
                switch (screenOrientation)
                {
                    case ScreenOrientation.Left:
                        // Moving left
                        trans.Translate(-rightVec * moveSpeed * Time.deltaTime);
                        // The outside target is the start position minus the offset, so a Left
                        // element ends 500 units left of its start.
                        if (trans.localPosition.x <= startPosition.x - moveRightVec.x)
                        {
                            trans.localPosition = startPosition - moveRightVec;
                            state = MenuItemMoveState.Outside;
                        }
                        break;

                    case ScreenOrientation.Right:
                        // Moving right
                        trans.Translate(rightVec * moveSpeed * Time.deltaTime);
                        if (trans.localPosition.x >= startPosition.x + moveRightVec.x)
                        {
                            trans.localPosition = startPosition + moveRightVec;
                            state = MenuItemMoveState.Outside;
                        }
                        break;

                    case ScreenOrientation.Top:
                        // Moving up
                        trans.Translate(upVec * moveSpeed * Time.deltaTime);
                        if (trans.localPosition.y >= startPosition.y + moveUpVec.y)
                        {
                            trans.localPosition = startPosition + moveUpVec;
                            state = MenuItemMoveState.Outside;
                        }
                        break;

                    case ScreenOrientation.Bottom:
                        // Moving down
                        trans.Translate(-upVec * moveSpeed * Time.deltaTime);
                        if (trans.localPosition.y <= startPosition.y - moveUpVec.y)
                        {
                            trans.localPosition = startPosition - moveUpVec;
                            state = MenuItemMoveState.Outside;
                        }
                        break;
                }
            }
        }
    }
}
