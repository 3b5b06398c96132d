/*
 * Hides this object's SpriteRenderer after awake initialization, but only when the serialized
 * disable flag is set.
 */
using TordeRel;
using UnityEngine;

[SerializeWithLevel]
public class DisableSpriteRenderer : InitializationBehaviour
{
	[SerializeFieldWithLevel]
	public bool disable = false;

	protected override System.Collections.IEnumerable AwakeEx()
    {
		yield return base.AwakeEx();

		if( this.disable)
			GetComponent<SpriteRenderer>().enabled = false;
	}
}
