/*
 * Exposes the puzzle manager's selected tile index as a binding that refreshes when the manager
 * changes.
 */
using System.Collections;
using TordeRel;

public class SelectedPuzzleTileBinding : Binding<int>
{
    PuzzleManager manager;


    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref manager));
    }

    protected override int GetData()
    {
        return manager.selectedPuzzleTile;
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // Marking the binding changed makes listeners read GetData again.
        if (HasChanged(manager))
        {
            SetChanged();
        }
    }
}
