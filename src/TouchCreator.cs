/*
 * Builds a Touch from four public fields. Touch is a struct, so each Create returns a separate
 * copy that later field changes do not affect.
 */
using UnityEngine;

public class TouchCreator
{
    public TouchPhase phase;
    public Vector2 deltaPosition;
    public Vector2 position;
    public int fingerId;

    public Touch Create()
    {
        Touch touch = new Touch();
        touch.phase = phase;
        touch.deltaPosition = deltaPosition;
        touch.position = position;
        touch.fingerId = fingerId;
        return touch;
    }
}
