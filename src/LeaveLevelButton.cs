/*
 * Leaves the level by loading the QuickLoadingScene through the scene fader, both on a click and
 * on an Android back button press while this button is enabled.
 */
using TordeRel;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeaveLevelButton : CSButton
{
    private AndroidBackButton androidBackButton;
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref androidBackButton));
    }

    protected override void OnEnableEx()
    {
        base.OnEnableEx();
        androidBackButton.onButtonPress += OnClicked;
    }
    protected override void OnDisableEx()
    {
        base.OnDisableEx();
        androidBackButton.onButtonPress -= OnClicked;
    }
    protected override void OnClicked()
    {
        SingletonInitializationBehaviour<SceneFader>.instance.LoadScene("QuickLoadingScene", true);
    }
}
