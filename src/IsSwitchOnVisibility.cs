/*
 * Shows or hides this object according to a named switch's state, as reported by the switch
 * system. For the HIERARCHY name, the real switch name is taken from a Switch service, falling
 * back to a DummySwitch, and that name is used both to register and to query.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

[SerializeWithLevel]
public class IsSwitchOnVisibility : Visibility
{
    [SerializeFieldWithLevel(0)] 
    public SwitchSystem.SwitchName switchName;

    [Tooltip("invert value above gets overwritten by this value! this value gets serialized!")]
    [SerializeFieldWithLevel(2)]
    public bool visibleWhenSwitchOff;

    public float CurTime { get; private set; }

    private SwitchSystem switchSystem;

    private Switch hierachySwitch;

    private DummySwitch dummyHierarchySwitch;

    private SwitchSystem.SwitchName? injectedHierarchySwitchName;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref switchSystem));

        if (switchName == SwitchSystem.SwitchName.HIERARCHY)
        {
            yield return TryGetService(ref hierachySwitch);

            if (hierachySwitch != null)
                injectedHierarchySwitchName = hierachySwitch.switchName;
            else
            {
                yield return TryGetService(ref dummyHierarchySwitch);
                injectedHierarchySwitchName = dummyHierarchySwitch.switchName;
            }
                
        }

        if(hierachySwitch != null && hierachySwitch.GetType() == typeof(SwitchLever))
        {
            // A lever whose left side is off flips the setting, so a false visibleWhenSwitchOff
            // becomes true. The exact type check excludes subclasses.
            visibleWhenSwitchOff ^= ((SwitchLever)hierachySwitch).leftIsOff;
        }

        invert = visibleWhenSwitchOff;
        
        yield return new WaitForEndOfFrame();

        switchSystem.RegisterOnSwitch(injectedHierarchySwitchName ?? switchName, OnSwitchTriggered);
    }

    private void OnSwitchTriggered(bool on)
    {
        // The passed flag is ignored, and the state is read back from the switch system instead.
        SetVisible(switchSystem.IsSwitchOn(injectedHierarchySwitchName ?? switchName));
    }
}
