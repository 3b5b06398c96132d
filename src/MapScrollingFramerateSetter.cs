/*
 * Raises the target frame rate to 60 while the attached scroll view is moving and drops it to 30
 * otherwise.
 */
using UnityEngine;
using TordeRel;
using UnityEngine.UI;

public class MapScrollingFramerateSetter : InitializationBehaviour
{
    private ScrollRect scrollRect;
    private float dotsPerCentimeter;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        scrollRect = GetComponent<ScrollRect>();
        dotsPerCentimeter = ScreenDimension.GetDotsPerCentimeter();
        
        return base.AwakeEx();
    }

    void Update()
    {
        // Velocity is divided by dots per centimetre, so a velocity of 20 at 40 dots/cm gives 0.5,
        // which is above the 0.1 threshold.
        if (scrollRect.velocity.magnitude / dotsPerCentimeter > 0.1f)
        {
            Application.targetFrameRate = 60;
        }
        else
        {
            Application.targetFrameRate = 30;
        }
    }
}
