/*
 * Fires the animator's wakeUp trigger when any collider enters this trigger, and sleep when one
 * leaves.
 */
using TordeRel;
using UnityEngine;
public class JellyWaker : LevelStateListeningInitializationBehaviour
{
    public Animator animator;

    void OnTriggerEnter2D(Collider2D other)
    {
        animator.SetTrigger("wakeUp");
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        animator.SetTrigger("sleep");
    }

}
