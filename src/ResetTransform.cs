/*
 * After level deserialization, rescales the object so its world scale equals the serialized scale
 * vector.
 */
using TordeRel;
using UnityEngine;

[ExecuteInEditMode]
[SerializeWithLevel]
public class ResetTransform : MonoBehaviour, ILevelDeserializationListener
{
	[SerializeFieldWithLevel(0), SerializeField]
	public Vector3 scale = Vector3.one;

	public void OnLevelDeserialized()
	{
		UpdateScale();
	}
	public void OnObjectDeserialized() { }

	void UpdateScale()
	{
		// A zero vector skips the rescale; otherwise local 2 with lossy 4 and target 1 becomes
		// 2*(1/4)=0.5.
		if (scale != Vector3.zero)
			transform.localScale = Vector3.Scale(
				new Vector3(scale.x / transform.lossyScale.x, scale.y / transform.lossyScale.y, scale.z / transform.lossyScale.z),
				transform.localScale
			);

	}
}
