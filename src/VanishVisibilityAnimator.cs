/*
 * Installs the assigned controller and fires the vanish trigger.
 */
using UnityEngine;

public class VanishVisibilityAnimator : VisibilityAnimator {
  public void VanishAnimationFinished() {
    OnAnimationFinished();
  }

  public override void StartAnimation() {
    base.StartAnimation();

    if(controller == null) return;

    // Resetting first clears any trigger still pending from an earlier call.
    animator.ResetTrigger("vanish");
    animator.SetTrigger("vanish");
  }
}
