/*
 * Plays the assigned emerge animation each time the Switch service reports that the character
 * switched it, subscribing once after initialization.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class PlayButtonPressAnimationOnCharacterSwitches : InitializationBehaviour
{
    private Switch buttonSwitch;

    public EmergeVisibilityAnimator anim;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref buttonSwitch));

        buttonSwitch.OnCharacterSwitched += () =>
        {

            anim.StartAnimation();
        };
    }
}
