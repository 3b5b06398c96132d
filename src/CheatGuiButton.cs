/*
 * Once its cheat GUI and cheat services are resolved, a click enables the cheat GUI if cheats
 * allow it and disables it if not.
 */
using TordeRel;
using TordeRel.CheatGui;
using System.Collections;

public class CheatGuiButton : CSButton
{
    private CheatGui cheatGui;
    private Cheat cheat;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService<CheatGui>(ref cheatGui, null, false, true),
            GetService<Cheat>(ref cheat, null, false, true));
    }

    protected override void OnClicked()
    {
        // A plain assignment, so clicking while allowGui is false turns the GUI off.
        cheatGui.enabled = cheat.allowGui;
    }
}
