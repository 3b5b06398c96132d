/*
 * Root binding whose data type is StoryTargetInfo, adding nothing to RootBinding.
 */
using TordeRel;

 

public class StoryRootBinding : RootBinding <StoryTargetInfo>

{

}
