/*
 * While scaling is switched on and the level is playing, Update copies timeScale into both Unity's
 * Time.timeScale and the level's time scale factor each frame, so changing timeScale takes effect
 * within a frame. StopTimeScaling and a level reset put both back to 1.
 */
using System.Collections;

using UnityEngine;
public class TimeScaler : LevelStateListeningInitializationBehaviour
{
    bool timeScaling = false;
    public float timeScale = 1.0f;
    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();
        levelStateManager.StateChanged += LevelStateManager_StateChanged;
    }

    private void LevelStateManager_StateChanged(LevelStateManager.LevelState state)
    {
        // Entering SpecialAttack zeroes the level factor; the direct Update call then reapplies
        // timeScale without waiting a frame, but only if scaling is on and the state is Playing.
        if (state == LevelStateManager.LevelState.SpecialAttack)
        {
            LevelStatePropertySetter.SetTimeScaleFactor(0);
        }
        Update();
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();

        timeScaling = false;
        timeScale = 1;
        Time.timeScale = 1;
        LevelStatePropertySetter.SetTimeScaleFactor(1);
    }

    public void StartTimeScaling()
    {
        timeScaling = true;
    }

    public void StopTimeScaling()
    {
        timeScaling = false;
        timeScale = 1;
        // Both Unity's time scale and the level's factor are reset here, as on a level reset.
        Time.timeScale = 1;
        LevelStatePropertySetter.SetTimeScaleFactor(1);
    }

    void Update()
    {
        if (timeScaling && levelStateManager.State == LevelStateManager.LevelState.Playing)
        {
            Time.timeScale = timeScale;
            LevelStatePropertySetter.SetTimeScaleFactor(timeScale);
        }
    }
}
