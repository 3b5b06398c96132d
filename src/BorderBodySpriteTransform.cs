/*
 * Once after initialization, also in edit mode, sets local scale from the parent's world scale;
 * for example, parent scale 2×1 with gridSize 0.75 gives x 0.75, y 0.75.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
public class BorderBodySpriteTransform : InitializationBehaviour
{
    [SerializeField]
    private float gridSize = 0.75f;

    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        UpdateScale();
    }

    private void UpdateScale()
    {
        float scaleRatio = transform.parent.lossyScale.x / transform.parent.lossyScale.y;

        transform.localScale = new Vector3(gridSize * 2 - (gridSize * 2 / scaleRatio), (gridSize / transform.parent.lossyScale.y), 1);
    }
}
