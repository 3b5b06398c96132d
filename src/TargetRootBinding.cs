/*
 * Root binding whose data type is TargetInfo, adding nothing to RootBinding.
 */
using TordeRel;

 

public class TargetRootBinding : RootBinding <TargetInfo>

{

 

}
