/*
 * Variant of the barrel handler for INSTANT barrels. It reuses the barrel connection logic and
 * then jumps as soon as the character is connected, so the character is shot out on contact rather
 * than on a separate jump event.
 */
using UnityEngine;
using TordeRel;

public class InstantBarrelCollisionHandler : BarrelCollisionHandler
{
  protected override SurfaceType Surface
  {
    get { return SurfaceType.InstantBarrel; }
  }

  public override void CollisionEnterOrStay(CollisionInfo collision)
  {
    base.CollisionEnterOrStay(collision);

    if(charPhysics.ConnectedTo != null && charPhysics.ConnectedTo.Value.incomingCollider == collision.incomingCollider) {
      Jump();
    }
  }

  protected override bool ResponsibleForCollisionHandling(CollisionInfo coll)
  {
    var barrel = coll.incomingCollider.GetComponent<Barrel>();
    return coll.colliderLayer == barrelLayer && barrel != null && barrel.barrelType == Barrel.BarrelType.INSTANT;
  }
}
