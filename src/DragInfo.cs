/*
 * One drag step: the input kind (0 touch, 1 left mouse, 2 right mouse), the current position and
 * the movement since the previous frame.
 */
using UnityEngine;

public class DragInfo
{
    public Vector2 delta;
    public Vector2 pos;
    public int type = -1;

    public DragInfo(int type, Vector2 pos, Vector2 dir)
    {
        this.type = type;
        this.pos = pos;
        delta = dir;
    }
}
