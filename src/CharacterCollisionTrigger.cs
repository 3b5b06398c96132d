/*
 * Relays collisions and trigger contacts between this object's collider and the character's
 * collider to registered callbacks, but only while the level is playing. Unity's physics callbacks
 * only set pending flags, and Update later invokes the callbacks. Collision enter and exit are
 * also inferred by polling what the character physics is connected to, and activeCollision stops
 * the same state from being reported twice. A level reset clears all pending state.
 */
using TordeRel;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterCollisionTrigger : LevelStateListeningInitializationBehaviour
{
    private Action<bool> OnCollision;

    private Action<bool> OnTrigger;

    private CharacterPhysics charPhysics;

    private Collider2D collider2d;

    private bool callCollisionEnter;

    private bool callCollisionExit;

    private bool callTriggerEnter;

    private bool callTriggerExit;

    private bool activeCollision;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref charPhysics));

        collider2d = GetComponent<Collider2D>();
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();
        // Clears the pending flags so events from the previous attempt are not replayed.
        callCollisionEnter = false;
        callCollisionExit = false;
        callTriggerEnter = false;
        callTriggerExit = false;
        activeCollision = false;
    }

    private void Update()
    {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing)
        {
            // The else-if chain dispatches at most one event per frame, so other pending flags
            // wait for a later frame. For example, with collision enter and trigger enter both
            // pending, enter fires this frame and the trigger fires on the next.
            if ((callCollisionEnter || (!activeCollision && charPhysics.ConnectedTo != null && charPhysics.ConnectedTo.Value.incomingCollider == collider2d)) && OnCollision != null)
            {
                activeCollision = true;
                OnCollision(true);
                callCollisionEnter = false;
            }
            else if ((callCollisionExit || (activeCollision && (charPhysics.ConnectedTo == null || charPhysics.ConnectedTo.Value.incomingCollider != collider2d))) && OnCollision != null)
            {
                activeCollision = false;
                OnCollision(false);
                callCollisionExit = false;
            }
            else if (callTriggerEnter)
            {
                // OnTrigger needs no null check here, because the trigger flags are set only when
                // a handler exists and handlers are never removed.
                OnTrigger(true);
                callTriggerEnter = false;
            }
            else if (callTriggerExit)
            {
                OnTrigger(false);
                callTriggerExit = false;
            }
        }
    }

    public void AddOnCharacterCollision(Action<bool> onCollision)
    {
        OnCollision += onCollision;
    }

    public void AddOnCharacterTrigger(Action<bool> onTrigger)
    {
        OnTrigger += onTrigger;
    }

    public void OnCollisionEnter2D(Collision2D coll)
    {
        // Handlers must be registered before contact, because flags are raised only when a
        // matching handler already exists.
        if (levelStateManager.State == LevelStateManager.LevelState.Playing && OnCollision != null && coll.collider == charPhysics.characterCollider)
        {
            callCollisionEnter = true;
        }
    }

    public void OnCollisionExit2D(Collision2D coll)
    {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing && OnCollision != null && coll.collider == charPhysics.characterCollider)
        {
            callCollisionExit = true;
        }
    }

    public void OnTriggerEnter2D(Collider2D coll)
    {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing && OnTrigger != null && coll == charPhysics.characterCollider)
        {
            callTriggerEnter = true;
        }
    }

    public void OnTriggerExit2D(Collider2D coll)
    {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing && OnTrigger != null && coll == charPhysics.characterCollider)
        {
            callTriggerExit = true;
        }
    }
}
