/*
 * Reports the character's death whenever it touches a collider on the "Lethal" layer, passing the
 * death type with the contact position and normal. It can also spawn a death effect at the first
 * contact point of a Collision2D, and destroys that instance on level reset.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class LethalCollisionHandler : AbstractCollisionHandler
{
  private GameObject deathPrefabInstance;
  private int lethalLayer;

  protected override SurfaceType Surface
  {
    get { return SurfaceType.Lethal; }
  }

  protected override IEnumerable AwakeEx()
  {
    lethalLayer = LayerMask.NameToLayer("Lethal");

    return base.AwakeEx();
  }

  public override void OnLevelReset()
  {
    base.OnLevelReset();

    if(deathPrefabInstance != null) {
      Destroy(deathPrefabInstance);
    }
  }

  public override void CollisionEnterOrStay(CollisionInfo collision)
  {
    // Colliders without IDeath report the Default death type.
    var death = collision.incomingCollider.GetComponent<IDeath>();
    levelStateManager.CharacterDied(new CharacterDeathInformation(death == null ? CharacterDeathInformation.TypeOfDeath.Default : death.getTypeOfDeath(), collision.position, collision.normal));
  }

  public void InstantiateDeathPrefab(GameObject prefab, Collision2D coll)
  {
    if(prefab != null) {
      Vector3 deathPos = coll.contacts[0].point;
      // LookRotation with forward along +x and up along the contact normal turns the effect so its
      // up axis points away from the surface.
      var deathRotation = Quaternion.LookRotation(Vector3.right, coll.contacts[0].normal);
      deathPrefabInstance = prefab.Instantiate(null, deathPos, deathRotation, null, null, ActivationType.None);
    }
  }

  protected override bool ResponsibleForCollisionHandling(CollisionInfo coll)
  {
    return coll.colliderLayer == lethalLayer;
  }
}
