/*
 * Base for components that drive a Unity Slider. Once base initialization has run, it takes the
 * Slider on the same object and routes each value change to the overridable OnSliderValueChanged.
 */
using System.Collections;
using UnityEngine.UI;
using TordeRel;

public abstract class CSSlider : InitializationBehaviour
{
    protected Slider slider;

    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();
        
        this.slider = GetComponent<Slider>();

        this.slider.onValueChanged.AddListener(this.OnSliderValueChanged);
    }

    protected override void OnDestroyEx()
    {
        // The slider is still null if AwakeEx never reached its assignment.
        if(this.slider != null)
        {
            this.slider.onValueChanged.RemoveListener(this.OnSliderValueChanged);
        }

        base.OnDestroyEx();
    }

    public virtual void OnSliderValueChanged(float value)
    {}
}
