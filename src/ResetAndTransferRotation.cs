/*
 * Every frame, including in the editor, clears this object's world rotation and copies its
 * parent's world rotation onto each listed transform.
 */
using TordeRel;
using UnityEngine;

[ExecuteInEditMode]
public class ResetAndTransferRotation : MonoBehaviour
{
    public Transform[] transferRotationTo;

    void Update()
    {
        transform.rotation = Quaternion.identity;
        foreach (Transform t in this.transferRotationTo)
        {
            t.rotation = transform.parent.rotation;
        }
    }
}
