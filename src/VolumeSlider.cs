/*
 * Base for sliders bound to one volume option and a set of audio categories. Subclasses supply the
 * getter, the setter and the category list. A user drag writes the option and applies the volume
 * directly, while a change reported for OptionsManager re-reads the option into the categories and
 * the slider.
 */
using System.Collections;
using TordeRel;

public abstract class VolumeSlider : CSSlider
{
    protected OptionsManager optionsManager;
    private string[] categoryNames;

    protected abstract float GetOption();
    protected abstract void SetOption(float value);
    protected abstract string[] GetCategoryNames();

    //---------------------------------------------------------------------------
    // INIT
    //---------------------------------------------------------------------------
    
    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(),  GetService(ref this.optionsManager));

        // The array is fetched once here and reused by both update paths.
        this.categoryNames = this.GetCategoryNames();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if(this.HasChanged(optionsManager))
        {
            this.UpdateVolumeFromOptions();
        }
    }
    
    private void UpdateVolumeFromOptions()
    {
        float volume = this.GetOption();

        foreach (string category in this.categoryNames)
        {
            AudioController.SetCategoryVolume(category, volume);
        }

        // Assigning slider.value fires OnSliderValueChanged when the value differs, and that
        // writes the same volume back. The option setter ignores equal values, so this does not
        // loop.
        this.slider.value = volume;
    }

    //---------------------------------------------------------------------------
    // CHANGE VOLUME
    //---------------------------------------------------------------------------
    
    public override void OnSliderValueChanged(float value)
    {
        this.SetOption(value);
        
        foreach (string category in this.categoryNames)
        {
            AudioController.SetCategoryVolume(category, value);
        }
    }
}
