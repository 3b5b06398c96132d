/*
 * Each frame turns the angle between jumpVector and this object's up direction into an animator
 * cycle offset, doubled and mirrored by the sign of horizontal velocity.
 */
using TordeRel;
using UnityEngine;

public class SetRollingSlowAnimator : InitializationBehaviour
{
    Animator anim;
    CharacterPhysics charPhysics;

    public float x;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out charPhysics)
        );

        anim = GetComponent<Animator>();
    }

    void Update()
    {
        Vector2 jumpDir = CharacterPhysics.jumpVector - transform.up.XY();
        // For a 45-degree jumpDir, x is 90 and the offset 0.25 when moving left or slowly;
        // otherwise x is 270 and the offset 0.75.
        if (charPhysics.previousVelocity.x < 0.01)
            this.x = Mathf.Atan2(jumpDir.y, jumpDir.x) * Mathf.Rad2Deg * 2f;
        else
            this.x = 360f - Mathf.Atan2(jumpDir.y, jumpDir.x) * Mathf.Rad2Deg * 2f;
        anim.SetFloat("cycleOffset", x / 360f);
    }
}
