/*
 * Toggle bound to the show-notifications option: it starts from the stored value and writes each
 * user change back.
 */
using System.Collections;

public class ShowNotificationsToggle : CSToggle
{
    //---------------------------------------------------------------------------
    // INIT
    //---------------------------------------------------------------------------
    
    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        // Setting isOn after the listener is wired can echo the same value back through
        // OnToggleValueChanged, and the option setter ignores it because nothing changed.
        this.toggle.isOn = this.optionsManager.showNotifications;
    }

    //---------------------------------------------------------------------------
    // CHANGE OPTION
    //---------------------------------------------------------------------------
    
    public override void OnToggleValueChanged(bool value)
    {
        this.optionsManager.showNotifications = value;
    }
}
