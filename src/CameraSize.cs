/*
 * Sets the attached camera's orthographic size so its visible width equals
 * fixCameraHorizontalOrthographicSize, on Awake and on every enable; 3 at aspect 1.5 gives size 1.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraSize : MonoBehaviour
{
    private Camera cam;

    public float fixCameraHorizontalOrthographicSize = 3;

	private void Awake ()
    {
        cam = GetComponent<Camera>();
        cam.orthographicSize = (fixCameraHorizontalOrthographicSize / 2.0f) / cam.aspect;
	}

    private void OnEnable()
    {
        cam.orthographicSize = (fixCameraHorizontalOrthographicSize / 2.0f) / cam.aspect;
    }
}
