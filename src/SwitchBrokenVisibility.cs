/*
 * Shows this object while the Switch service reports the switch as broken, checking once after
 * initialization and again whenever that service changes.
 */
using System.Collections;
using TordeRel;

public class SwitchBrokenVisibility : Visibility
{
    private Switch hierachySwitch;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref hierachySwitch));

        SetVisible(hierachySwitch.IsSwitchBroken());
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(hierachySwitch))
        {
            SetVisible(hierachySwitch.IsSwitchBroken());
        }
    }
}
