/*
 * Base for components that put a RuntimeAnimatorController onto the required Animator and track
 * one animation run. StartAnimation installs the controller, sets playing and begins
 * synchronization, and Sync keeps yielding until playing is cleared. OnAnimationFinished clears
 * playing and invokes OnNextAnimationEnded at most once. Disabling the component also calls it,
 * while StopAnimation drops the callback without invoking it.
 */
using System;
using TordeRel;
using TordeRel.Coroutines;
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animator))]
public abstract class VisibilityAnimator : SyncInitializationBehaviour {

  /// <summary>
  /// One-shot callback, cleared after each finish or stop, so callers must register it again for
  /// every run.
  /// </summary>
  public Action OnNextAnimationEnded;
  public float delay = 0f;

  public RuntimeAnimatorController controller = null;
  protected Animator animator;

  private bool playing = false;

  //-------------------------------------------------------------------

  protected override IEnumerable AwakeEx() {
    yield return base.AwakeEx();
    animator = GetComponent<Animator>();
  }

  //-------------------------------------------------------------------

  protected override void OnEnableEx() {
    // Without a controller, the component disables itself and its Animator, and StartAnimation
    // does nothing.
    if(controller == null) {
      Debug.LogWarning("Found \"VisibilityAnimator\" Component without a controller set!", this);

      playing = false;
      animator.enabled = false; 
      enabled = false; 
    }

    InterruptAndResetSyncronization();
    base.OnEnableEx();
  }

  //-------------------------------------------------------------------

  protected override void OnDisableEx() {
    playing = false;
    InterruptAndResetSyncronization();
    OnAnimationFinished();
    base.OnDisableEx();
  }

  //-------------------------------------------------------------------

  public virtual void StartAnimation() {
    if(controller == null) return;
    playing = true;
    if(animator.runtimeAnimatorController != controller) {
      animator.runtimeAnimatorController = controller;
    }

    StartSyncronization(CustomCoroutines.SyncMode.Start);
  }

  //-------------------------------------------------------------------

  public virtual void StopAnimation() {
    playing = false;
    InterruptAndResetSyncronization();
    animator.runtimeAnimatorController = null;
    OnNextAnimationEnded = null;
  }

  //-------------------------------------------------------------------

  public virtual void OnAnimationFinished() {
    playing = false;
    if(OnNextAnimationEnded != null) OnNextAnimationEnded();
    OnNextAnimationEnded = null;
  }

  //-------------------------------------------------------------------

  protected override IEnumerable Sync(CustomCoroutines.SyncMode mode) {
    // The first yield lets at least one frame pass, even when playing is already false.
    yield return null;
    while(playing) yield return null;
  }
}
