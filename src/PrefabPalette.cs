/*
 * An empty component that runs in edit mode and carries the SerializeWithLevel attribute.
 */
using UnityEngine;

[ExecuteInEditMode]
[SerializeWithLevelAttribute]
public class PrefabPalette : MonoBehaviour
{

}
