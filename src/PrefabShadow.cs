using UnityEngine;

/// <summary>
/// Links an instantiated palette object to the prefab it was made from.
/// </summary>
public class PrefabShadow : MonoBehaviour
{
	public GameObject prefab;
}
