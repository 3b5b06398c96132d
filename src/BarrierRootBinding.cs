/*
 * Root binding whose data type is BarrierTargetInfo, adding nothing to RootBinding.
 */
using TordeRel;

 

public class BarrierRootBinding : RootBinding <BarrierTargetInfo>

{

     

}
