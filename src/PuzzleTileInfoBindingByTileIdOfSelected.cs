/*
 * Binds the tile info whose id is set in the inspector, looked up in the currently selected puzzle
 * and refreshed whenever that puzzle selection changes.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class PuzzleTileInfoBindingByTileIdOfSelected : RootBinding<PuzzleTileInfo>
{
    public int id = -1;

    [Injected]
    private IBinding<PuzzleTreasure> puzzleBinding;


    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref puzzleBinding));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(puzzleBinding))
        {
            // On either error the method returns before SetImmediate, so the previously bound tile
            // info stays in place.
            if (puzzleBinding.Data == null)
            {
                Debug.LogError("Selected Puzzle is null!", this);
                return;
            }
            PuzzleTileInfo info = puzzleBinding.Data.GetPuzzleTileInfo(id);
            if (info == null)
            {
                Debug.LogError($"Tile {id} not found in Puzzle {puzzleBinding.Data.puzzleId}", this);
                return;
            }

            // Only a successful lookup replaces the bound value.
            base.SetImmediate(info);
        }
    }
}
