using UnityEngine;
using TordeRel;
/// <summary>
/// Binding which gets the data of type <see cref="PuzzleTreasure"/> out of the data of type <see cref="Treasure"/> of the source binding. The result of this operation is the data of the target binding.
/// </summary>
public class TreasureToPuzzleTreasureBinding : BindingToBinding<Treasure, PuzzleTreasure>
{
    protected override PuzzleTreasure GetData(Treasure source)
    {
        // Yields null when the treasure is not a PuzzleTreasure, so the target binding is empty
        // for other treasure types.
        return source as PuzzleTreasure;
    }
}
