/*
 * Drives a barrel's animation, particles and sounds from changes in the character's physics
 * service. While the character is connected to the barrel's collider, a TRIGGER barrel shows its
 * loaded state. When the character leaves while the collider is a trigger, the barrel fires, and a
 * coroutine makes the collider solid again once the character stops touching it. A level reset
 * restores the solid collider and the idle visuals.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

[SerializeWithLevel]
public class Barrel : LevelStateListeningInitializationBehaviour
{
    [SerializeFieldWithLevel(1)]
    public float barrelShootStrength = 10f;

    [SerializeFieldWithLevel(2)]
    public Barrel.BarrelType barrelType = Barrel.BarrelType.TRIGGER;

    public enum BarrelType
    {
        INSTANT,
        TRIGGER
    }

    public ParticleSystem loadedSystem;

    private CharacterPhysics characterPhysics;

    private Collider2D _collider;

    private Coroutines.CustomCoroutines.CoroutineEx colliderActivateCoroutine;


    private Animator barrelAnimator;

    protected override IEnumerable AwakeEx()
    {
        // The CharacterPhysics service must be alive before base initialization and the service
        // lookup proceed.
        yield return WaitForServiceAlive<CharacterPhysics>();
        yield return WaitAll(base.AwakeEx(), GetService(ref characterPhysics));
        // The collider is searched from the parent's hierarchy, so it may sit on a sibling object
        // rather than on this one.
        _collider = transform.parent.GetComponentInChildren<Collider2D>();
        barrelAnimator = GetComponent <Animator>();

    }

    public override void OnLevelReset()
    {
        _collider.isTrigger = false;
        colliderActivateCoroutine = null;
        if (barrelAnimator != null)
        {
            // The Reset trigger is sent only to an initialized animator that has left Idle.
            if (!barrelAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle") && barrelAnimator.isInitialized)
            {
                barrelAnimator.SetTrigger("Reset");
            }
        }
        if(loadedSystem!=null)
        {
            loadedSystem.Stop();
        }
        
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if (HasChanged(characterPhysics) && levelStateManager.State == LevelStateManager.LevelState.Playing)
        {

            // While connected to this barrel, a TRIGGER barrel shows its loaded state, and either
            // barrel type returns without shooting.
            if (characterPhysics.ConnectedTo != null && characterPhysics.ConnectedTo.Value.incomingCollider == _collider)
            {
                if (barrelType == BarrelType.TRIGGER)
                {
                    if (barrelAnimator != null)
                    {
                        barrelAnimator.SetTrigger("Load");
                    }
                    loadedSystem.Play();
                    AudioController.Play("barrel_suck", transform);
                }

                return;
            }
            if (barrelType == BarrelType.TRIGGER)
            {
                loadedSystem.Stop();
            }
            // A shot happens only while the collider is a trigger and no restore coroutine is
            // pending, so repeated service changes fire only once.
            if (_collider.isTrigger && colliderActivateCoroutine == null)
            {
                if (barrelAnimator != null)
                {
                    barrelAnimator.SetTrigger("Shoot");
                }
                if (barrelType == BarrelType.TRIGGER)
                {
                    AudioController.Play("barrel_fire", transform);
                }
                else if (barrelType == BarrelType.INSTANT)
                {
                    AudioController.Play("instantbarrel_fire", transform);
                }
                colliderActivateCoroutine = StartCoroutine(CheckColliderActivation());
            }
        }
    }

    private IEnumerable CheckColliderActivation()
    {
        // Waits one fixed step, then polls each fixed step until the character no longer touches
        // the collider, then waits one more step before making the collider solid.
        yield return new WaitForFixedUpdate();

        while (Physics2D.IsTouching(characterPhysics.characterCollider, _collider))
            yield return new WaitForFixedUpdate();

        yield return new WaitForFixedUpdate();

        _collider.isTrigger = false;
        colliderActivateCoroutine = null;
    }

    private void OnDrawGizmos()
    {
        if (!Application.isPlaying)
        {
            // Editor-only preview of the launch direction: with a strength of 10 the line runs 10
            // units along the barrel's local up axis.
            Gizmos.DrawLine(transform.position, transform.position + transform.up * barrelShootStrength);
        }
    }
}
