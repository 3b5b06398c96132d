/*
 * Forwards level events to the selected level's info: reaching the finish marks it done, while
 * resets, checkpoint resets and deaths are passed on under matching names.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class LevelInformer : LevelStateListeningInitializationBehaviour
{
    private IBinding<LevelTargetInfo> selectedLevelBinding;
    
    /// <summary>
    /// Each event handler reads the binding's Data, so the binding must be resolved here first.
    /// </summary>
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(ref selectedLevelBinding));
    }

    public override void OnCharacterReachesFinish()
    {
        base.OnCharacterReachesFinish();
        selectedLevelBinding.Data.SetDone();
    }
    public override void OnLevelReset()
    {
        base.OnLevelReset();
        selectedLevelBinding.Data.OnLevelReset();
    }
    public override void OnCharacterDies()
    {
        base.OnCharacterDies();
        selectedLevelBinding.Data.OnCharacterDies();
    }
    public override void OnLevelResetFromCheckpoint()
    {
        selectedLevelBinding.Data.OnLevelResetFromCheckpoint();
    }
}
