/*
 * A button that collects the bound treasure's reward. It is enabled only while a treasure is bound
 * and its reward has not been collected yet.
 */
using System.Collections;
using TordeRel;

public class CollectTreasureRewardButton : CSButton
{
    private IBinding<Treasure> treasureBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();
        yield return this.GetService<IBinding<Treasure>>(ref this.treasureBinding, null, false, true);
    }

    protected override void OnClicked()
    {
        // Records the collection under the TreasureReward resource location.
        this.treasureBinding.Data.CollectReward(GameTracker.ResourceLocation.TreasureReward);
    }

    protected override void OnServiceChanged()
    {
        this.button.interactable = this.treasureBinding.Data != null && !this.treasureBinding.Data.IsRewardCollected();
    }
}
