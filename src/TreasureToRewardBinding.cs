using TordeRel;
using UnityEngine;

/// <summary>
/// Binding which gets the data of type <see cref="Reward"/> out of the data of type <see cref="Treasure"/> of the source binding. The result of this operation is the data of the target binding.
/// </summary>
public class TreasureToRewardBinding : BindingToBinding<Treasure, Reward>
{
    protected override Reward GetData(Treasure source)
    {
        // Passes the treasure's reward through as is; a treasure without one leaves the target
        // binding empty.
        return source.reward;
    }
}
