/*
 * Narrows a TargetInfo binding to BarrierTargetInfo; the as cast yields null for any other kind of
 * target.
 */
using TordeRel;

 

public class SelectedBarrierBinding : BindingToBinding <TargetInfo, BarrierTargetInfo> {

 

    protected override BarrierTargetInfo GetData (TargetInfo source)

    {

        return source as BarrierTargetInfo;

    }

}
