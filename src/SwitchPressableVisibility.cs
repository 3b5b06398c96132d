/*
 * Shows this object while the Switch service reports the switch as pressable, updating visibility
 * only when that service changes and not at initialization.
 */
using System.Collections;
using TordeRel;

public class SwitchPressableVisibility : Visibility
{
    private Switch hierachySwitch;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref hierachySwitch));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(hierachySwitch))
        {
            SetVisible(hierachySwitch.IsSwitchPressable());
        }
    }
}   
