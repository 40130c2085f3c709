using UnityEngine;

/// <summary>
/// Swipe action object.
/// </summary>
public struct SwipeAction
{
    /// <summary>
    /// The swipe direction.
    /// </summary>
    public SwipeDirection direction;

    /// <summary>
    /// The raw direction of the swipe.
    /// </summary>
    public Vector2 rawDirection;

    /// <summary>
    /// The starting position of the swipe.
    /// </summary>
    public Vector2 startPosition;

    /// <summary>
    /// The end position of the swipe.
    /// </summary>
    public Vector2 endPosition;

    /// <summary>
    /// The start time of the touch.
    /// </summary>
    public float startTime;

    /// <summary>
    /// The end time of the touch. 
    /// </summary>
    public float endTime;

    /// <summary>
    /// The duration of the swipe.
    /// </summary>
    public float duration;

    /// <summary>
    /// Flag to determine if the swipe was a long press.
    /// </summary>
    public bool longPress;
    /// <summary>
    /// Not included in ToString.
    /// </summary>
    public float distance;
    public float longestDistance;

    ///<inheritdoc/>
    public override string ToString()
    {
        // Delta prints rawDirection, and duration is rounded to two decimals (0.456 shows as
        // 0.46s). The distances, longPress and raw times are left out. As a struct, this is copied
        // on assignment, so edits to a copy never reach the original.
        return string.Format("[SwipeAction: {0}, From {1}, To {2}, Delta {3}, Time {4:0.00}s]", direction, startPosition, endPosition, rawDirection, duration);
    }
}
