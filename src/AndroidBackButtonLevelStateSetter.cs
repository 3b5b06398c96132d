/*
 * Turns back-button presses into level state changes. After the base setup and the
 * AndroidBackButton service are resolved, it subscribes to onButtonPress, and it unsubscribes on
 * destroy. The listed play-related states pause the level. Pause and Tutorial resume without a
 * retry cost, and Win resets the level to its start screen.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class AndroidBackButtonLevelStateSetter : LevelStateListeningInitializationBehaviour
{
    private AndroidBackButton androidBackButton;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(ref androidBackButton));
        
            // Subscribing after WaitAll guarantees androidBackButton is assigned.
            androidBackButton.onButtonPress += AndroidBackButton_onButtonPress;
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        // Removes the handler so the button's event no longer calls into this destroyed object.
        androidBackButton.onButtonPress -= AndroidBackButton_onButtonPress;
    }

    private void AndroidBackButton_onButtonPress()
    {
        // Any of these six in-progress states counts as active play, so a press pauses.
        if (levelStateManager.State == LevelStateManager.LevelState.Playing ||
                levelStateManager.State == LevelStateManager.LevelState.TapToStart ||
                levelStateManager.State == LevelStateManager.LevelState.TapToStartWithoutRetryCost ||
                levelStateManager.State == LevelStateManager.LevelState.StartAnimations ||
                levelStateManager.State == LevelStateManager.LevelState.ContinueFromCheckpointStartAnimations ||
                levelStateManager.State == LevelStateManager.LevelState.Reset)
        {
            levelStateManager.Pause();
        }
        else if (levelStateManager.State == LevelStateManager.LevelState.Pause)
        {
            levelStateManager.TapToStartWithoutRetryCost();
        }
        else if (levelStateManager.State == LevelStateManager.LevelState.Tutorial)
        {
            levelStateManager.TapToStartWithoutRetryCost();
        }
        else if (levelStateManager.State == LevelStateManager.LevelState.Win)
        {
            // States not matched above leave the press unhandled here.
            levelStateManager.ResetLevelAndSetToDelay(LevelStateManager.LevelResetModeEnum.FromStartWithStartScreen);
        }
    }
}
