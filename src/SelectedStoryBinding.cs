/*
 * Narrows a TargetInfo binding to StoryTargetInfo; the as cast yields null for any other kind of
 * target.
 */
using TordeRel;

public class SelectedStoryBinding : BindingToBinding <TargetInfo, StoryTargetInfo>

{

    protected override StoryTargetInfo GetData (TargetInfo source)

    {

        return source as StoryTargetInfo;

    }

}
