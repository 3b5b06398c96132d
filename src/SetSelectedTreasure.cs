/*
 * On click, makes the bound treasure the treasure manager's selected treasure; both services are
 * fetched during awake, before any click acts.
 */
using TordeRel;
using System.Collections;

public class SetSelectedTreasure : CSButton
{
    IBinding<Treasure> binding;
    TreasureManager manager;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref manager), GetService(ref binding));
    }

    protected override void OnClicked()
    {
        manager.SelectedTreasure = binding.Data;
    }
}
