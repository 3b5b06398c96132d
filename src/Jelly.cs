/*
 * Collectible that hides its collider and renderers when the player character's collider enters
 * its trigger. It also plays a sound and an effect, raises the static Collected event, reports to
 * analytics and adds JellyCount to the player's total. Set applies the current collected flag in
 * both directions. A full level reset clears the flag, while collectedCP lets a checkpoint reset
 * restore whatever state held when the last checkpoint fired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;
public class Jelly : LevelStateListeningInitializationBehaviour
{
    public int JellyCount = 1;
    public Renderer[] rend;
    private CircleCollider2D coll;

    public static event Action<Jelly> Collected;

    private CharacterPhysics charPhysics;
    private PlayerLevelManager playerLevelManager;
    [SerializeField]
    private GameObject collectEffectPrefab;
    private bool collected = false;
    /// <summary>
    /// Collected flag copied at the last checkpoint; it starts false, so a checkpoint reset before
    /// any checkpoint fires shows the jelly again.
    /// </summary>
    private bool collectedCP;

    protected override IEnumerable AwakeEx()
    {
        Poolable.Preload(collectEffectPrefab);

        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService<CharacterPhysics>(ref charPhysics),
            GetService<PlayerLevelManager>(ref playerLevelManager)
            );

        coll = GetComponent<CircleCollider2D>();
        LevelCheckpointHandler.OnCheckpointTriggered += LevelCheckpointHandler_OnCheckpointTriggered;
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        LevelCheckpointHandler.OnCheckpointTriggered -= LevelCheckpointHandler_OnCheckpointTriggered;
    }

    void LevelCheckpointHandler_OnCheckpointTriggered(int checkpointId)
    {
        collectedCP = collected;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other == charPhysics.characterCollider)
        {
            collected = true;
            Set();
        }
    }

    void Set()
    {
        if (collected)
        {
            coll.enabled = false;
            for (int i = 0; i < rend.Length; ++i)
            {
                rend[i].enabled = false;
            }

            AudioController.Play("collect_lum_single", transform);
            if (collectEffectPrefab != null)
                collectEffectPrefab.Instantiate(null, transform.position);

            if (Collected != null)
                Collected(this);

            LevelAnalytic.CollectJelly(this);
            playerLevelManager.AddJellies(JellyCount);
        }
        else
        {
            coll.enabled = true;

            for (int i = 0; i < rend.Length; ++i)
            {
                rend[i].enabled = true;
            }
        }
    }

    public override void OnLevelReset()
    {
        base.OnLevelReset();
        collected = false;
        Set();
    }

    public override void OnLevelResetFromCheckpoint()
    {
        // Re-applies only on a change: a jelly taken after the checkpoint reappears, and one taken
        // before it does not re-run Set's side effects or add its jellies twice.
        if (collected != collectedCP)
        {
            collected = collectedCP;
            Set();
        }
    }
}
