/*
 * Enables the log-sending singleton after two fingers are held for timeToActivate seconds. A
 * finger that moves more than 200 pixels on either axis cancels the gesture.
 */
using TordeRel;
using System;
using UnityEngine;

public class SendLogOpener : InitializationBehaviour
{
    private int touchCounter;
    /// <summary>
    /// This is 0 when idle, the start time while timing, and -1 once movement cancels the gesture.
    /// The -1 state lasts until the touch count leaves 2, so the fingers must be lifted to try
    /// again.
    /// </summary>
    private float touchTime;
    public float timeToActivate = 3f;
    private Vector2[] touchStartPositions = new Vector2[2];
    private Touch[] myTouch = new Touch[2];

    public void Update()
    {
        touchCounter = Input.touchCount;
        if (touchCounter == 2 && touchTime == 0f)
        {
            touchTime = Time.time;
            touchStartPositions[0] = Input.GetTouch(0).position;
            touchStartPositions[1] = Input.GetTouch(1).position;
        }
        else if (touchTime > 0f && Time.time - touchTime >= timeToActivate && touchCounter == 2)
        {
            // Resetting to 0 makes the next two-touch frame start a fresh timing with new start
            // positions.
            SingletonMonoBehaviour<UnitySendLog>.Instance.enabled = true;
            touchTime = 0f;
        }
        else if (touchCounter != 2)
        {
            touchTime = 0f;
        }

        if (touchCounter == 2)
        {
            myTouch[0] = Input.GetTouch(0);
            myTouch[1] = Input.GetTouch(1);
        }

        try
        {
            if (Input.touchCount == 2)
            {
                // Movement is only checked when a finger is not stationary. The nested count
                // checks always pass here because exactly two touches are required. A cancel set
                // here only takes effect in the timing branches on the next frame.
                if (myTouch[0].phase != TouchPhase.Stationary || myTouch[1].phase != TouchPhase.Stationary)
                {
                    if (Input.touchCount >= 1)
                    {
                        if (Math.Abs(touchStartPositions[0].x - myTouch[0].position.x) > 200f || Math.Abs(touchStartPositions[0].y - myTouch[0].position.y) > 200f)
                        {
                            touchTime = -1f;
                        }
                    }
                    if (Input.touchCount >= 2)
                    {
                        if (Math.Abs(touchStartPositions[1].x - myTouch[1].position.x) > 200f || Math.Abs(touchStartPositions[1].y - myTouch[1].position.y) > 200f)
                        {
                            touchTime = -1f;
                        }
                    }
                    if (Input.touchCount >= 2)
                    {
                        if (myTouch[0].phase == TouchPhase.Ended || myTouch[1].phase == TouchPhase.Ended)
                        {
                            // An ended finger sets the state back to idle rather than cancelled,
                            // so it does not block a new attempt.
                            touchTime = 0f;
                        }
                    }
                }
            }
        }
        catch (IndexOutOfRangeException e)
        {
            Debug.Log(e.ToString());
        }
    }
}
