/*
 * Treats the "Bouncy" layer as its own and otherwise reuses normal surface handling, reporting its
 * actions under the Bouncy surface type.
 */
using System.Collections;
using UnityEngine;
using TordeRel;

public class BouncyCollisionHandler : NormalCollisionHandler
{
  private int bouncyLayer;

  protected override SurfaceType Surface
  {
    get { return SurfaceType.Bouncy; }
  }

  protected override IEnumerable AwakeEx()
  {
    bouncyLayer = LayerMask.NameToLayer("Bouncy");

    return base.AwakeEx();
  }

  protected override bool ResponsibleForCollisionHandling(CollisionInfo coll)
  {
    return coll.colliderLayer == bouncyLayer;
  }
}
