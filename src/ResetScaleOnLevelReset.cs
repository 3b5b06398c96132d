/*
 * Restores this object's local scale to one whenever the level resets.
 */
using TordeRel;
using UnityEngine;

public class ResetScaleOnLevelReset : LevelStateListeningInitializationBehaviour
{
    public override void OnLevelReset()
    {
        base.OnLevelReset();
        transform.localScale = Vector3.one;
    }
}
