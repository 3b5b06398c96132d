/*
 * Shows the localized header for the bound reward by looking up the header key for the reward's
 * type and translating it through the localizer.
 */
using TordeRel;
using System.Collections;

public class RewardHeaderText : UIText<IBinding<Reward>>
{
    Localizer localizer;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref localizer));
    }

    protected override string GetText(IBinding<Reward> service)
    {
        return localizer.Text(Reward.headerLokaStrings[service.Data.GetRewardType()]);
    }
}
