/*
 * Each frame shows the normal child while the rigidbody's absolute angular velocity is below
 * fastThreshold, and the fast child at or above it.
 */
using TordeRel;
using UnityEngine;

public class SetRollingSprite : InitializationBehaviour
{
    CharacterPhysics charPhysics;

    public GameObject normal;
    public GameObject fast;

    public float fastThreshold = 600f;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out charPhysics)
        );
    }

    void Update()
    {
        float angularVel = this.charPhysics.RigidBody2D.angularVelocity;
        // Taking the absolute value treats clockwise and counterclockwise spin alike.
        if (Mathf.Abs(angularVel) < this.fastThreshold)
        {
            this.normal.SetActive(true);
            this.fast.SetActive(false);
        }
        else
        {
            this.normal.SetActive(false);
            this.fast.SetActive(true);
        }
    }
}
