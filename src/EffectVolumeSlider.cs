/// <summary>
/// Binds the volume slider to the effect volume option and to the effect audio categories it
/// applies to.
/// </summary>
public class EffectVolumeSlider : VolumeSlider
{
    protected override float GetOption()
    {
        return this.optionsManager.effectVolume;
    }

    protected override void SetOption(float value)
    {
        this.optionsManager.effectVolume = value;
    }

    protected override string[] GetCategoryNames()
    {
        return this.optionsManager.effectCategories;
    }
}
