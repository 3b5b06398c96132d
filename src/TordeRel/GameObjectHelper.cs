using UnityEngine;

namespace TordeRel
{
	/// <summary>
	/// How an instance is activated: None leaves it as the prefab is; the others make it active.
	/// </summary>
	public enum ActivationType { None, Activate, Active, ActivateByScript }

	public static class GameObjectHelper
	{
		/// <summary>
		/// Instantiates the prefab under the parent; the position and rotation given are world
		/// values, the scale is the local scale.
		/// </summary>
		public static GameObject Instantiate(this GameObject prefab, Transform parent = null, Vector3? position = null, Quaternion? rotation = null,
			Vector3? scale = null, string name = null, ActivationType activationType = ActivationType.None)
		{
			var instance = Object.Instantiate(prefab, parent);
			if (position.HasValue) instance.transform.position = position.Value;
			if (rotation.HasValue) instance.transform.rotation = rotation.Value;
			if (scale.HasValue) instance.transform.localScale = scale.Value;
			if (name != null) instance.name = name;
			if (activationType != ActivationType.None) instance.SetActive(true);
			return instance;
		}

		public static GameObject Instantiate(this GameObject prefab, ActivationType activation)
		{
			return prefab.Instantiate(null, null, null, null, null, activation);
		}
	}

	/// <summary>
	/// Instances are made at once when they are needed, so preloading a prefab has nothing to do.
	/// </summary>
	public static class Poolable
	{
		public static void Preload(GameObject prefab)
		{
		}
	}
}
