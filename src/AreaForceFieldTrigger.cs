/*
 * Trigger helper attached to each quad that AreaForceFieldCreator generates. While a collider on
 * the "Character" layer stays inside, it reports to the creator every physics step.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class AreaForceFieldTrigger : InitializationBehaviour
{
    private AreaForceFieldCreator areaForceFieldCreator;

    private int characterLayer;
    protected override IEnumerable AwakeEx()
    {
        characterLayer = LayerMask.NameToLayer("Character");
        return base.AwakeEx();
    }

    public void RegisterCreator(AreaForceFieldCreator creator)
    {
        // Must be called before any trigger event fires, because OnTriggerStay2D uses the creator
        // without a null check.
        areaForceFieldCreator = creator;
    }

    void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.gameObject.layer != characterLayer)
            return;

        // transform.right is the segment direction set by the creator's rotation.
        areaForceFieldCreator.NotifyCollision(transform.right);
    }

}
