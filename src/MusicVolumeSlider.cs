/// <summary>
/// Binds the volume slider to the music volume option and to the music audio categories it applies
/// to.
/// </summary>
public class MusicVolumeSlider : VolumeSlider
{
    protected override float GetOption()
    {
        return this.optionsManager.musicVolume;
    }

    protected override void SetOption(float value)
    {
        this.optionsManager.musicVolume = value;
    }

    protected override string[] GetCategoryNames()
    {
        return this.optionsManager.musicCategories;
    }
}
