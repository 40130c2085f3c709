/*
 * Returns one list of touches per call: the real Input.touches, plus a synthetic touch built from
 * mouse button 0, so mouse input can drive touch-handling code. The synthetic touch's state is
 * kept in a static TouchCreator between calls, which is how its delta is measured from frame to
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

public static class InputHelper
{
    /// <summary>
    /// Null whenever the mouse button is up, so each press starts a fresh synthetic touch.
    /// </summary>
    static TouchCreator lastFakeTouch;

    ///<summary> Get action touches in a cross platform way. CALL ONLY ONCE PER FRAME and use the result everywhere </summary>
    public static List<Touch> GetTouches()
    {
        List<Touch> result = new List<Touch>();
        result.AddRange(Input.touches);

        {
            if (lastFakeTouch == null)
                lastFakeTouch = new TouchCreator();

            // GetMouseButton is also true on the press frame, so Down must be tested first to
            // report Began rather than Moved.
            if (Input.GetMouseButtonDown(0))
            {
                lastFakeTouch.phase = TouchPhase.Began;
                lastFakeTouch.deltaPosition = new Vector2(0, 0);
                lastFakeTouch.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                lastFakeTouch.fingerId = 0;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                lastFakeTouch.phase = TouchPhase.Ended;
                Vector2 newPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                // Delta since the last call: a last position of (100,200) and a new one of
                // (110,205) give (10,5).
                lastFakeTouch.deltaPosition = newPos - lastFakeTouch.position;
                lastFakeTouch.position = newPos;
                lastFakeTouch.fingerId = 0;
            }
            else if (Input.GetMouseButton(0))
            {
                lastFakeTouch.phase = TouchPhase.Moved;
                Vector2 newPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                lastFakeTouch.deltaPosition = newPos - lastFakeTouch.position;
                lastFakeTouch.position = newPos;
                lastFakeTouch.fingerId = 0;
            }
            else
                lastFakeTouch = null;

            if (lastFakeTouch != null)
                result.Add(lastFakeTouch.Create());
        }
        return result;
    }
}
