/*
 * Each frame, turns this object about forwardVector toward the object tagged Character, but only
 * within two cones of width maxAngle around the horizontal. It flips its local y scale when its z
 * rotation points leftward.
 */
using UnityEngine;

public class LookAtCharacter : MonoBehaviour {
    private Transform character;

    public Vector3 forwardVector = Vector3.forward;

    public float maxAngle = 90f;

    private Vector3 flipVector = new Vector3(1, -1, 1);

    private void Start() {
        this.character = GameObject.FindGameObjectWithTag("Character").transform;
    }

    private void Update() {
        Vector3 toVector = this.character.position - transform.position;
        float currentAngle = transform.eulerAngles.z;
        float angle = Mathf.Atan2(toVector.y, toVector.x) * Mathf.Rad2Deg;
        
        // With maxAngle 90, directions within 45 degrees of 0 or of 180 are followed; any other
        // direction leaves the rotation unchanged.
        if ((Mathf.Abs(angle) < (Mathf.Abs(maxAngle) / 2) && (Mathf.Abs(angle) >= 0f)) || (Mathf.Abs(angle) > (180f - (maxAngle / 2)) && (Mathf.Abs(angle) <= 180f)))
        {
            transform.rotation = Quaternion.AngleAxis(angle, forwardVector);
        }
        // currentAngle was read before this frame's rotation, so the flip reflects the previous
        // frame's angle.
        transform.localScale  = (currentAngle > 90f && currentAngle < 270f) ? flipVector : Vector3.one;
    }
}
