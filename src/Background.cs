/*
 * Sizes a backdrop over a LevelRect chosen by id, which is levelRectName or "main" when that is
 * empty. When the camera changes, it follows the camera vertically, scaled by parallaxFactor,
 * while staying fixed horizontally. It also raises VisibilityChanged when the camera's active rect
 * becomes or stops being this one.
 */
using UnityEngine;
using System.Collections;
using System;
using TordeRel;
using System.Linq;
using System.Collections.Generic;

[ExecuteInEditMode]
[SerializeWithLevel]
public class Background : InitializationBehaviour, ILevelDeserializationListener
{
    [SerializeField]
    [SerializeFieldWithLevel(1)]
    private float parallaxFactor = 1;
    [SerializeField]
    [SerializeFieldWithLevel(2)]
    private Rect overSize = new Rect(0, 0, 0, 0);
    [SerializeFieldWithLevel(0)]
    public string levelRectName = null;
    private LevelRect levelRect;
    private CameraMover cameraMover;

    private Vector3 rectangleCenter;
    private bool _isVisible;
    public event Action<bool> VisibilityChanged;

    void ILevelDeserializationListener.OnLevelDeserialized()
    {
        if (levelRect == null)
        {
            // The lookup only happens if AwakeEx has not already found the rect.
            levelRect = Resources.FindObjectsOfTypeAll<LevelRect>().FirstOrDefault(x => x.id.Equals(!string.IsNullOrEmpty(levelRectName) ? levelRectName : "main"));
        }

        if (levelRect != null)
        {
            // Enforces a minimum total height: a rect 40 high gets overSize.height 13.3, giving
            // 53.3.
            if (overSize.height + levelRect.Rect.height < 53)
                overSize.height = 53.3f - levelRect.Rect.height;
        }
    }

    void ILevelDeserializationListener.OnObjectDeserialized()
    {
    }

    public bool isVisible
    {
        get
        {
            return _isVisible;
        }
        private set
        {
            // Repeated values return early, so VisibilityChanged and SetChanged fire only on a
            // real change.
            if (value == _isVisible)
                return;

            _isVisible = value;
            if (VisibilityChanged != null)
                VisibilityChanged(_isVisible);

            SetChanged();
        }
    }

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref cameraMover));

        // This lookup runs unconditionally, so it replaces any rect found during deserialization.
        levelRect = Resources.FindObjectsOfTypeAll<LevelRect>().FirstOrDefault(x => x.id.Equals(!string.IsNullOrEmpty(levelRectName) ? levelRectName : "main"));
        ReCalculate();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        
        if (HasChanged(cameraMover))
        {
            isVisible = cameraMover.ActiveRect == levelRect;

            Vector3 cameraCenter = cameraMover.cameraPosition;
            // we wanna repeat this background only in x-axis
            Vector3 diffCenter = cameraCenter - rectangleCenter;
            // x is zeroed so the backdrop never moves sideways with the camera.
            diffCenter.x = 0;
            // A factor of 0.5 with camera y 10 and center y 4 gives an offset of 3, placing the
            // backdrop at y 7.
            diffCenter.y = diffCenter.y * parallaxFactor;
            diffCenter.z = 0;
            transform.position = rectangleCenter + diffCenter;
        }
    }

    void ReCalculate()
    {
        // The scale equals the rect size plus the padding, so the object is treated as unit-sized.
        transform.localScale = new Vector3(levelRect.Rect.width + overSize.width, levelRect.Rect.height + overSize.height, 1);
        // overSize.x/y shift the backdrop, and z is one unit greater than the LevelRect's z.
        transform.localPosition = new Vector3(levelRect.Rect.x + levelRect.Rect.width / 2 + overSize.x, levelRect.Rect.y + levelRect.Rect.height / 2 + overSize.y, levelRect.transform.position.z + 1);
        // The world center of the rect is its transform plus its local center, without the
        // overSize shift; OnServiceChanged measures the camera offset from it.
        rectangleCenter = new Vector2(levelRect.transform.position.x + levelRect.Rect.x + levelRect.Rect.width / 2, levelRect.transform.position.y + levelRect.Rect.y + levelRect.Rect.height / 2);
    }

    void Update()
    {
    }
}
