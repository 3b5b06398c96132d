/*
 * Keeps a camera framed on the active LevelRect so that the rect's full width fills the view,
 * while the camera follows the character vertically inside the rect's bounds. Assigning ActiveRect
 * either snaps the horizontal centre camX to the new rect or starts a timed lerp from the old
 * camX, then refreshes at once. Each Update runs RecalculateCamPos, which eases the camera toward
 * the character in XY and advances the x lerp. CalculateCameraParameter then overrides x with
 * camX, clamps y, and sets z and the clip planes. OnDrawGizmos outlines the band the camera
 * currently shows.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

[ExecuteInEditMode]
public class CameraMover : InitializationBehaviour
{
    public Camera cam;
    private LevelRect _activeRect;

    private Transform _target;

    public LevelRect ActiveRect
    {
        get
        {
            return _activeRect;
        }
        set
        {
            if (_activeRect != value)
            {
                if (_activeRect == null)
                {
                    // On the first assignment there is no old position to lerp from, so camX jumps
                    // to the rect's world centre: transform x 10, Rect.x -5, width 20 gives camX
                    // 15.
                    camX = value.transform.position.x + value.Rect.x + value.Rect.width / 2;
                }
                else
                {
                    oldCamX = camX;
                    // Resetting the timer to 0 re-enables the lerp branch in RecalculateCamPos,
                    // which eases camX from oldCamX to the new centre.
                    curCamXLerpTime = 0;
                }

                _activeRect = value;
                // Repositions the camera in the same call, so it does not show the old rect for a
                // frame.
                Update();

                SetChanged();
            }
        }
    }

    private Transform target
    {
        get
        {
            // The character is found lazily and cached; while none exists this returns null and
            // searches again on the next access.
            if (_target == null)
            {
                CharacterPhysics character = FindObjectOfType<CharacterPhysics>();
                if (character == null)
                {
                    _target = null;
                    return null;
                }
                else
                {
                    _target = character.transform;
                }
            }

            return _target;
        }
    }

    public Vector3 cameraPosition
    {
        get
        {
            return cam.transform.position;
        }
    }

    [Range(1, 20)]
    public float followSpeed = 1;

    [Range(0, 10)]
    public float nearClipPlaneOffsetFromPlane = 2;

    [Range(0, 10)]
    public float farClipPlaneOffsetFromPlane = 2;

    public bool centerCamWhenRectSmaller;

    public float camXLerpTime = 1;

    /// <summary>
    /// Infinity keeps the x lerp idle until an ActiveRect change resets it.
    /// </summary>
    private float curCamXLerpTime = Mathf.Infinity;

    private float camYMin;
    private float camYMax;
    private float camX;
    private float oldCamX;

    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        if (cam == null)
        {
            cam = Camera.main;
        }

        Update();
    }
    
    private void Update()
    {
        if (cam == null)
        {
            return;
        }

        RecalculateCamPos(false);

        SetChanged();
    }

    /// <summary>
    /// Updates the campos in each update.
    /// </summary>
    public void RecalculateCamPos(bool forceInstant = false)
    {
        if (target != null && ActiveRect != null)
        {
            // The result is a Vector2, so z is briefly 0 and x is later replaced by camX in
            // CalculateCameraParameter; in practice only the y follow survives. Each frame closes
            // followSpeed*deltaTime of the gap, e.g. 2 at 0.016 s closes 3.2%.
            cam.transform.position = cam.transform.position.XY() + (target.position.XY() - cam.transform.position.XY()) * followSpeed * Time.deltaTime;

            if (curCamXLerpTime <= camXLerpTime)
            {
                curCamXLerpTime += Time.deltaTime;
                // Mathf.Lerp clamps t to [0,1]; with camXLerpTime 1, camX is halfway after 0.5 s,
                // and the branch stops once the timer passes camXLerpTime.
                camX = Mathf.Lerp(oldCamX, ActiveRect.transform.position.x + ActiveRect.Rect.xMin + ActiveRect.Rect.width / 2, curCamXLerpTime / camXLerpTime);
            }
        }

        CalculateCameraParameter();
    }

    public bool CharacterIsInCamFrustum()
    {
        Vector2 screenPos = cam.WorldToScreenPoint(target.position);
        // Strict bounds, so a point exactly on a screen edge counts as outside.
        return screenPos.x > 0 && screenPos.y > 0 && screenPos.x < Screen.width && screenPos.y < Screen.height;
    }

    private void CalculateCameraParameter()
    {
        if (ActiveRect == null)
        {
            return;
        }

        if (!cam.orthographic)
        {
            // Calculate the camera's position such, that the world space x-axis always fits the width
            float vFOVRads = cam.fieldOfView * Mathf.Deg2Rad;
            // Horizontal FOV from vertical FOV and aspect: tan(h/2) = tan(v/2)*aspect.
            float hFOVRads = 2 * Mathf.Atan(Mathf.Tan(vFOVRads / 2) * cam.aspect);
            float hFOV = Mathf.Rad2Deg * hFOVRads;

            // Distance at which half the rect width fills half the horizontal FOV.
            float distanceWhichFitsXAxis = (ActiveRect.Rect.width / 2f) / Mathf.Tan((hFOV / 2) * Mathf.Deg2Rad);

            // Half the visible height at the rect plane, which works out to (width/2)/aspect:
            // width 16 at aspect 16/9 gives 4.5.
            float yDiff = Mathf.Tan(vFOVRads / 2) * distanceWhichFitsXAxis;

            camYMin = ActiveRect.transform.position.y + ActiveRect.Rect.yMin + yDiff;
            // The camera centre must stay yDiff inside the rect's top and bottom, so the view
            // never shows space outside it.
            camYMax = ActiveRect.transform.position.y + ActiveRect.Rect.yMax - yDiff;

            // The rect is shorter than the view: with yMin 0, yMax 6 and yDiff 4.5, camYMin is 4.5
            // and camYMax is 1.5. Centring gives y 3; otherwise the view's bottom sits on the
            // rect's bottom at y 4.5.
            if (camYMin > camYMax)
            {
                cam.transform.position = new Vector3(camX, centerCamWhenRectSmaller ? camYMin + (camYMax - camYMin) / 2 : camYMin, ActiveRect.transform.position.z - distanceWhichFitsXAxis);
            }
            else
            {
                cam.transform.position = new Vector3(
                    camX,
                    Mathf.Min(Mathf.Max(cam.transform.position.y, camYMin), camYMax),
                    ActiveRect.transform.position.z - distanceWhichFitsXAxis);
            }

            // The clip planes form a slab around the rect plane, and the near plane never drops
            // below 0.01.
            cam.nearClipPlane = Mathf.Max(0.01f, distanceWhichFitsXAxis - nearClipPlaneOffsetFromPlane);
            cam.farClipPlane = distanceWhichFitsXAxis + farClipPlaneOffsetFromPlane;
        }
        else
        {
            // camera is orthographic. It always fits the width
            cam.orthographicSize = (ActiveRect.Rect.width / cam.aspect) / 2;

            camYMin = ActiveRect.transform.position.y + ActiveRect.Rect.yMin + (cam.orthographicSize);
            camYMax = ActiveRect.transform.position.y + ActiveRect.Rect.yMax - cam.orthographicSize;

            if (camYMin > camYMax)
            {
                // The camera sits nearClipPlaneOffsetFromPlane in front of the rect plane, and the
                // same min/max rules as the perspective branch apply.
                cam.transform.position = new Vector3(camX, centerCamWhenRectSmaller ? camYMin + (camYMax - camYMin) / 2 : camYMin, ActiveRect.transform.position.z - nearClipPlaneOffsetFromPlane);
            }
            else
            {
                cam.transform.position = new Vector3(
                    camX,
                    Mathf.Min(Mathf.Max(cam.transform.position.y, camYMin), camYMax),
                    ActiveRect.transform.position.z - nearClipPlaneOffsetFromPlane);
            }

            cam.nearClipPlane = 0.01f;
            // The far plane reaches farClipPlaneOffsetFromPlane beyond the rect plane.
            cam.farClipPlane = nearClipPlaneOffsetFromPlane + farClipPlaneOffsetFromPlane;
        }
    }

    private void OnDrawGizmos()
    {
        if (cam == null)
        {
            return;
        }

        if (ActiveRect == null)
        {
            return;
        }

        if (!cam.orthographic)
        {
            float vFOVRads = cam.fieldOfView * Mathf.Deg2Rad;
            float hFOVRads = 2 * Mathf.Atan(Mathf.Tan(vFOVRads / 2) * cam.aspect);
            float hFOV = Mathf.Rad2Deg * hFOVRads;

            float distanceWhichFitsXAxis = (ActiveRect.Rect.width / 2f) / Mathf.Tan((hFOV / 2) * Mathf.Deg2Rad);

            float yDiff = Mathf.Tan(vFOVRads / 2) * distanceWhichFitsXAxis;

            // Only y is used; the z offset added here does not affect it. The band is the camera's
            // current y plus or minus half the visible height.
            float yMinCam = (cam.transform.position + new Vector3(0, -yDiff, distanceWhichFitsXAxis)).y;
            float yMaxCam = (cam.transform.position + new Vector3(0, yDiff, distanceWhichFitsXAxis)).y;

            Gizmos.color = Color.blue;

            // Blue outline spanning the rect's x extent and the vertical band currently in view,
            // drawn at the rect's z.
            Gizmos.DrawLine(new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMin, yMaxCam, ActiveRect.transform.position.z), new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMax, yMaxCam, ActiveRect.transform.position.z));
            Gizmos.DrawLine(new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMax, yMaxCam, ActiveRect.transform.position.z), new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMax, yMinCam, ActiveRect.transform.position.z));
            Gizmos.DrawLine(new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMax, yMinCam, ActiveRect.transform.position.z), new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMin, yMinCam, ActiveRect.transform.position.z));
            Gizmos.DrawLine(new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMin, yMinCam, ActiveRect.transform.position.z), new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMin, yMaxCam, ActiveRect.transform.position.z));

            Gizmos.color = Color.yellow;
            // Yellow markers at the rect origin's x show the lower and upper view limits.
            Gizmos.DrawSphere(new Vector3(ActiveRect.transform.position.x, yMinCam, ActiveRect.transform.position.z), 0.05f);
            Gizmos.DrawSphere(new Vector3(ActiveRect.transform.position.x, yMaxCam, ActiveRect.transform.position.z), 0.05f);
        }
        else
        {
            // camera is orthographic. It always fits the width
            float orthographicSize = cam.orthographicSize;

            // The ortho band is the camera y plus or minus orthographicSize.
            float yMinCam = (cam.transform.position + new Vector3(0, -orthographicSize, nearClipPlaneOffsetFromPlane)).y;
            float yMaxCam = (cam.transform.position + new Vector3(0, orthographicSize, nearClipPlaneOffsetFromPlane)).y;

            Gizmos.color = Color.blue;

            Gizmos.DrawLine(new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMin, yMaxCam, ActiveRect.transform.position.z), new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMax, yMaxCam, ActiveRect.transform.position.z));
            Gizmos.DrawLine(new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMax, yMaxCam, ActiveRect.transform.position.z), new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMax, yMinCam, ActiveRect.transform.position.z));
            Gizmos.DrawLine(new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMax, yMinCam, ActiveRect.transform.position.z), new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMin, yMinCam, ActiveRect.transform.position.z));
            Gizmos.DrawLine(new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMin, yMinCam, ActiveRect.transform.position.z), new Vector3(ActiveRect.transform.position.x + ActiveRect.Rect.xMin, yMaxCam, ActiveRect.transform.position.z));

            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(new Vector3(ActiveRect.transform.position.x, yMinCam, ActiveRect.transform.position.z), 0.05f);
            Gizmos.DrawSphere(new Vector3(ActiveRect.transform.position.x, yMaxCam, ActiveRect.transform.position.z), 0.05f);
        }
    }
}
