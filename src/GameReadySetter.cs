/*
 * Runs the second half of a level reset once the camera stage begins. The reset hooks only choose
 * which coroutine to run. When the level state manager reports CameraRepositioning, the chosen
 * coroutine waits until the character has left the camera frustum, then goes to the start screen,
 * restarts the level or continues from the checkpoint. One of the reset hooks must run before that
 * state change, because OnReset starts out null.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameReadySetter : LevelStateListeningInitializationBehaviour {
    CameraMover cameraMover;
    LevelCheckpointHandler levelCheckpointHandler;
    LevelRetries levelRetries;

    /// <summary>
    /// Set by OnLevelReset or OnLevelResetFromCheckpoint; whichever runs later wins.
    /// </summary>
    Func<IEnumerable> OnReset = null;

    protected override IEnumerable AwakeEx() {
        yield return WaitAll(base.AwakeEx(),
            GetService(ref levelStateManager),
            GetService(ref levelCheckpointHandler),
            GetService(ref levelRetries));

        cameraMover = GetComponent<CameraMover>();

        levelStateManager.StateChanged += OnLevelStateManagerStateChanged;
    }

    protected override void OnDestroyEx() {
        base.OnDestroyEx();
        levelStateManager.StateChanged -= OnLevelStateManagerStateChanged;
    }

    public void OnLevelStateManagerStateChanged(LevelStateManager.LevelState state) {
        if (state == LevelStateManager.LevelState.CameraRepositioning) {
            StartCoroutine(OnReset());
        }
    }

    public override void OnLevelReset() {
        base.OnLevelReset();
        OnReset = resetLevel;
    }

    public override void OnLevelResetFromCheckpoint() {
        OnReset = ResetLevelFromCheckpoint;
    }

    IEnumerable resetLevel() {
        // Polls every 0.2 seconds plus one frame until the character is off screen, then waits for
        // the end of the frame before changing state.
        while (cameraMover.CharacterIsInCamFrustum()) {
            yield return new WaitForSeconds(0.2f);
            yield return null;
        }
        yield return new WaitForEndOfFrame();

        switch (levelStateManager.LevelResetMode) {
                case LevelStateManager.ResetMode.StartScreen:
                    levelStateManager.StartScreen();
                    break;
                case LevelStateManager.ResetMode.EnergyCost:
                case LevelStateManager.ResetMode.NoCost:
                default:
                    // Retries are refilled and level costs paid only when no retries are left and
                    // the checkpoint handler reports enough energy. The animations start either
                    // way.
                    if (levelRetries.RetriesLeft <= 0 && levelCheckpointHandler.HasEnoughEnergyToReset()) {
                        levelRetries.ResetRetries();
                        levelCheckpointHandler.PayLevelCosts();
                    }
                    levelStateManager.StartAnimations();
                    break;
        }
    }

    IEnumerable ResetLevelFromCheckpoint() {
        while (cameraMover.CharacterIsInCamFrustum()) {
            yield return new WaitForSeconds(0.2f);
            yield return null;
        }
        yield return new WaitForEndOfFrame();

        levelStateManager.ContinueFromCheckpointStartAnimations();
    }
}
