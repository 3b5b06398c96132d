/*
 * Empty component marked to run in edit mode as well.
 */
using UnityEngine;
using TordeRel;
using Game;

[ExecuteInEditMode]
public class LevelObjectsHierachyObject : MonoBehaviour
{	
}
