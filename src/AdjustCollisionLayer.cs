/*
 * After the base AwakeEx finishes, puts this GameObject and its descendants on the layer named by
 * the serialized layerName. The walk skips any child that has its own AdjustCollisionLayer, along
 * with that child's subtree, so each nested instance sets its own branch.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
[SerializeWithLevel]
public class AdjustCollisionLayer : LevelStateListeningInitializationBehaviour {

	[SerializeFieldWithLevel]
	public string layerName = "default";

	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();

		SetLayerRecursively(gameObject, LayerMask.NameToLayer(layerName));
	}

	void SetLayerRecursively( GameObject obj, int newLayer )
	{
		// The root is exempt from the check because it always carries this component, and without
		// the exemption the walk would stop before changing anything.
		if (obj != gameObject)
		{
			AdjustCollisionLayer adjust = obj.GetComponent<AdjustCollisionLayer>();
			if (adjust != null)
			{
				return;
			}
		}

	   obj.layer = newLayer;
	   
	   for ( int i = 0 ; i < obj.transform.childCount ; i++ )
	     SetLayerRecursively( obj.transform.GetChild(i).gameObject, newLayer );
	}
}
