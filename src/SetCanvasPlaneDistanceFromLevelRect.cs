/*
 * Each frame, in the editor too, sets the canvas plane distance to the camera-to-level depth plus
 * an offset.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetCanvasPlaneDistanceFromLevelRect : MonoBehaviour
{

	private Canvas canvas;

	public LevelRect levelRect;
	[Range(-2f, 2f)]
	public float zoffset = -0.1f;

	void OnEnable()
	{
		canvas = GetComponent<Canvas>();
	}

	void Update()
	{
		if (levelRect != null)
		{
			// Only z counts: a camera at z -10 and a level at z 0 give 10 + (-0.1) = 9.9.
			canvas.planeDistance = Vector3.Distance(new Vector3(0, 0, Camera.main.transform.position.z), new Vector3(0, 0, levelRect.transform.position.z)) + zoffset;
		}
	}
}
