using UnityEngine;
using System.Collections;
using UnityEngine.Serialization;
using TordeRel;

#if UNITY_EDITOR
using UnityEditor;
#endif

[ExecuteInEditMode]
public class Visualization : InitializationBehaviour
{
    private SpriteRenderer rend;

    [SerializeField]
    [FormerlySerializedAs("size")]
    private Vector2 _size = Vector2.one;
    public Vector2 size { get { return new Vector2(Mathf.Abs(_size.x), Mathf.Abs(_size.y)); } }

    [SerializeField]
    private float gridSize = 0.75f;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        this.rend = GetComponentInChildren<SpriteRenderer>();

        if (this._size.x != 0 && this._size.y != 0)
        {
            this.rend.transform.localScale = new Vector3(this.gridSize / this._size.x, this.gridSize / this._size.y, 1.0f);
        }
    }
}
