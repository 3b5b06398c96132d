/*
 * Root binding whose data type is LevelTargetInfo, adding nothing to RootBinding.
 */
using TordeRel;

 

public class LevelRootBinding : RootBinding<LevelTargetInfo>

{

}
