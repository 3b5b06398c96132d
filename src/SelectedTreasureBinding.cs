/*
 * Exposes the treasure manager's selected treasure as a binding that refreshes when the manager
 * changes.
 */
using System.Collections;
using TordeRel;

public class SelectedTreasureBinding : Binding<Treasure>
{
    TreasureManager manager;
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref manager));
    }

    /// <summary>
    /// May return null when nothing is selected; consumers check Data for null.
    /// </summary>
    protected override Treasure GetData()
    {
        return manager.SelectedTreasure;
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(manager))
        {
            SetChanged();
        }
    }
}
