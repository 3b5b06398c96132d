/*
 * Applies the time scale and frame rate configured for the level state manager's current state
 * whenever that state changes. The time scale is multiplied by a static factor. A higher frame
 * rate applies at once, but a lower one applies only after three real-time seconds, through a
 * coroutine that a newer state change or destruction cancels.
 */
using UnityEngine;
using TordeRel;
using System.Collections.Generic;
using TordeRel.Coroutines.CustomCoroutines;

public class LevelStatePropertySetter : InitializationBehaviour
{
    public List<LevelStateProperty> stateMapping;

    private LevelStateManager levelStateManager;
    /// <summary>
    /// Because this is static, SetTimeScaleFactor affects every setter, and it takes effect only
    /// when the next state is applied.
    /// </summary>
    private static float timeScaleFactor = 1f;

    private TordeRel.Coroutines.CustomCoroutines.CoroutineEx setFrameRate;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            this.GetService(ref this.levelStateManager));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if (this.HasChanged(levelStateManager))
        {
            LevelStateProperty levelStateProperty = null;
            // The first matching entry wins; states without an entry leave time scale and frame
            // rate unchanged.
            for (int i = 0; i < stateMapping.Count; ++i)
            {
                LevelStateProperty statePropertyEntry = stateMapping[i];
                if (statePropertyEntry.levelState == levelStateManager.State)
                {
                    levelStateProperty = statePropertyEntry;
                    break;
                }
            }
            if (levelStateProperty == null)
            {
                return;
            }
            this.ApplyProperty(levelStateProperty);
        }
    }

    private void ApplyProperty(LevelStateProperty levelStateProperty)
    {
        Time.timeScale = levelStateProperty.timeScale * timeScaleFactor;
        this.ApplyFrameRate(levelStateProperty);
    }

    private void ApplyFrameRate(LevelStateProperty levelStateProperty)
    {
        // Cancels a pending reduction so an older delayed value cannot overwrite the newest state.
        this.AbortSetFrameRate();
        int targetFrameRate = Application.targetFrameRate;
        int framesPerSecond = levelStateProperty.framesPerSecond;
        // Example: with a current rate of 60 and an entry of 30, the rate stays at 60 for three
        // seconds and then drops to 30; an entry of 60 changes nothing.
        if (framesPerSecond < targetFrameRate)
        {
            this.setFrameRate = this.StartCoroutine(this.SetFrameRate(framesPerSecond));
        }
        else if (framesPerSecond > targetFrameRate)
        {
            Application.targetFrameRate = framesPerSecond;
        }
    }

    public static void SetTimeScaleFactor(float factor)
    {
        timeScaleFactor = factor;
    }

    protected override void OnDestroyEx()
    {
        this.AbortSetFrameRate();
        base.OnDestroyEx();
        // Time.timeScale is global, so normal time is restored when this setter is destroyed.
        Time.timeScale = 1f;
    }

    private void AbortSetFrameRate()
    {
        if (this.setFrameRate != null)
        {
            this.setFrameRate.Stop();
            this.setFrameRate = null;
        }
    }

    private System.Collections.IEnumerable SetFrameRate(int framesPerSecond)
    {
        float startTime = Time.realtimeSinceStartup;
        // realtimeSinceStartup is not affected by Time.timeScale, so the wait still ends when time
        // scale is 0.
        while (Time.realtimeSinceStartup <= startTime + 3f)
        {
            yield return null;
        }
        Application.targetFrameRate = framesPerSecond;
        this.setFrameRate = null;
    }
}
