/*
 * Installs the assigned controller and fires the emerge trigger; EmergeAnimationFinished ends the
 * run through the shared finish handling.
 */
using UnityEngine;

public class EmergeVisibilityAnimator : VisibilityAnimator {
  public virtual void EmergeAnimationFinished() {
    OnAnimationFinished();
  }

  //-------------------------------------------------------------------

  public override void StartAnimation() {
    base.StartAnimation();

    // Returning early in the base method does not stop this one, so the null check is repeated
    // here.
    if(controller == null) return;

    animator.ResetTrigger("emerge");
    animator.SetTrigger("emerge");
  }
}
