/*
 * On click, marks the bound story target as done, then asks the selected level package to select
 * its next level with the arguments false and 0.5.
 */
using TordeRel;
using System.Collections;

public class CloseStoryButton : CSButton
{
    IBinding<StoryTargetInfo> storyBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref storyBinding));
    }

    protected override void OnClicked()
    {
        storyBinding.Data.SetDone();
        LevelPackages.instance.SelectedLevelPackage.SelectNextLevel(false, 0.5f);
    }
}
