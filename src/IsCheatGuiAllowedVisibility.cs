/*
 * Shows this element only while the Cheat service allows its GUI. The check runs again whenever a
 * service changes.
 */
using TordeRel;
using System.Collections;

public class IsCheatGuiAllowedVisibility : Visibility
{
    private Cheat cheat;

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService<Cheat>(ref cheat, null, false, true));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        SetVisible(cheat.allowGui);
    }
}
