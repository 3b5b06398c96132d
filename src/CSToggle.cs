/*
 * Toggle counterpart of the slider base that also obtains OptionsManager. Initialization waits on
 * base setup and the service lookup together, then hooks the Toggle's changes to
 * OnToggleValueChanged, and destruction unhooks them again.
 */
using System.Collections;
using UnityEngine.UI;
using TordeRel;

public abstract class CSToggle : InitializationBehaviour
{
    protected Toggle toggle;
    protected OptionsManager optionsManager;

    protected override IEnumerable AwakeEx()
    {
        // Subclasses can rely on optionsManager once this completes, and that happens before any
        // toggle event is wired.
        yield return WaitAll(base.AwakeEx(), GetService(ref this.optionsManager));
        
        this.toggle = GetComponent<Toggle>();

        this.toggle.onValueChanged.AddListener(this.OnToggleValueChanged);
    }
    
    protected override void OnDestroyEx()
    {
        if(this.toggle != null)
        {
            this.toggle.onValueChanged.RemoveListener(this.OnToggleValueChanged);
        }

        base.OnDestroyEx();
    }

    public virtual void OnToggleValueChanged(bool value)
    {}
}
