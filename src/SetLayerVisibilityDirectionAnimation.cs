/*
 * Gives the emerge and vanish animators mirrored controllers based on the view manager's
 * direction, and applies them again on each Sync.
 */
using TordeRel;
using TordeRel.Coroutines;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SetLayerVisibilityDirectionAnimation : SyncInitializationBehaviour {
  private CharacterViewManager viewManager;

  private EmergeVisibilityAnimator emergeAnimator;
  private VanishVisibilityAnimator vanishAnimator;

  public RuntimeAnimatorController rightController;
  public RuntimeAnimatorController leftController;

  protected override IEnumerable AwakeEx() {
    // Both animators are fetched from this GameObject before waiting on services.
    emergeAnimator = GetComponent<EmergeVisibilityAnimator>();
    vanishAnimator = GetComponent<VanishVisibilityAnimator>();

    yield return InitializationBehaviour.WaitAll(
      base.AwakeEx(),
      GetService(out viewManager)
      );
  }
  protected override IEnumerable Sync(CustomCoroutines.SyncMode mode) {
    // Entry and exit use opposite sides. When AnimateFromLeft is true, the layer enters with
    // leftController and leaves with rightController; otherwise the two are swapped.
    emergeAnimator.controller = viewManager.AnimateFromLeft() ? leftController : rightController;
    vanishAnimator.controller = viewManager.AnimateFromLeft() ? rightController : leftController;

    yield return null;
  }
}
