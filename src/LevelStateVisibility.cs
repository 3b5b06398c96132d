/*
 * Shows its object only while the level state manager's current state appears in visibleOn,
 * checked again on each service change.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class LevelStateVisibility : Visibility
{
    private LevelStateManager levelStateManager;

    /// <summary>
    /// Empty by default, which keeps the object hidden in every state.
    /// </summary>
    public LevelStateManager.LevelState[] visibleOn = new LevelStateManager.LevelState[0];

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), this.GetService(ref this.levelStateManager));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // Starts hidden so that any state not listed hides the object.
        bool visible = false;
        for (int i = 0; i < this.visibleOn.Length; ++i)
        {
            if (this.visibleOn[i] == this.levelStateManager.State)
            {
                visible = true;
                break;
            }
        }
        this.SetVisible(visible);
    }
}
