/*
 * On collection, also disables the item's collider and plays the key sound.
 */
using UnityEngine;
[SerializeWithLevel]
public class Key : InventoryItem
{

    protected override void CollectItem()
    {
        base.CollectItem();
        itemCollider.enabled = false;
        AudioController.Play("collect_key", transform);
    }

}
