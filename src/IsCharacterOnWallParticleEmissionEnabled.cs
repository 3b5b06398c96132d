/*
 * Turns a child particle system's emission on while the character is connected to a collider on
 * the SlideWall layer, and off otherwise or on level reset. When such a connection appears,
 * startEmission waits for the end of the frame. It then moves this object's local x to the side
 * opposite the jump direction and starts a loop that rotates the shared up vector while the
 * connection lasts. Awake needs both services before emissionModule and pos are set.
 */
using TordeRel;
using System.Collections;
using UnityEngine;
using UnityStandardAssets._2D;

public class IsCharacterOnWallParticleEmissionEnabled : LevelStateListeningInitializationBehaviour {
    private CharacterPhysics charPhysics;

    private SetUpVectorWhenOnWall setUpVec;

    private ParticleSystem.EmissionModule emissionModule;

    private Vector3 pos;

    /// <summary>
    /// Resolved by name in awake; NameToLayer returns -1 for a layer that is not defined.
    /// </summary>
    private int slideWallLayer;

    protected override IEnumerable AwakeEx() {
        this.slideWallLayer = LayerMask.NameToLayer("SlideWall");
        yield return WaitAll(base.AwakeEx(),
            GetService(ref this.charPhysics, retry: true),
            GetService(ref this.setUpVec, retry: true)
            );

        // Emission comes from the first ParticleSystem found on this object or its children.
        this.emissionModule = GetComponentInChildren<ParticleSystem>().emission;
        // Only the x of this stored starting position is changed later.
        this.pos = transform.localPosition;
    }

    protected override void OnServiceChanged() {
        base.OnServiceChanged();
        if (this.HasChanged(this.charPhysics))
        {
            if(this.charPhysics.ConnectedTo.HasValue)
            {
                if (this.charPhysics.ConnectedTo.Value.colliderLayer == slideWallLayer)
                {
                    this.StartCoroutine(startEmission());
                    return;
                }
            }

            // Reached when the character is unconnected or connected to a collider on another
            // layer.
            this.emissionModule.enabled = false;
        }
    }

    private IEnumerable startEmission() {
        yield return new WaitForEndOfFrame();
        this.StartCoroutine(this.manageEmissionDirection());
        // Example: with jumpVector.x 0.5 and local x 0.2, x becomes -0.2; a jumpVector.x of zero
        // or less gives +0.2.
        this.pos.x = (CharacterPhysics.jumpVector.x > 0) ? -Mathf.Abs(transform.localPosition.x) : Mathf.Abs(transform.localPosition.x);
        transform.localPosition = this.pos;
        yield return null;
        // Checked again one frame later, because the connection may have ended in the meantime.
        this.emissionModule.enabled = this.charPhysics.ConnectedTo.HasValue && this.charPhysics.ConnectedTo.Value.colliderLayer == slideWallLayer;
    }

    private IEnumerable manageEmissionDirection() {
        while ( this.charPhysics.ConnectedTo.HasValue && this.charPhysics.ConnectedTo.Value.colliderLayer == slideWallLayer ) 
        {
            // The rotations are about z. With x > 0, rising gives up (0, -1) and falling about
            // (0.34, 0.94). Otherwise, rising gives about (-0.34, -0.94) and falling gives (0, 1).
            if (CharacterPhysics.jumpVector.x > 0)
            {
                this.setUpVec.up = (this.charPhysics.RigidBody2D.velocity.y > 0) ? Quaternion.Euler(0, 0, 180) * Vector3.up : Quaternion.Euler(0, 0, 340) * Vector3.up;
            }
            else
            {
                this.setUpVec.up = (this.charPhysics.RigidBody2D.velocity.y > 0) ? Quaternion.Euler(0, 0, 160) * Vector3.up : Vector3.up;
            }

            // Evaluated once per frame until the character leaves the slide wall.
            yield return null;
        }
    }

    public override void OnLevelReset() {
        base.OnLevelReset();
        this.emissionModule.enabled = false;
    }
}
