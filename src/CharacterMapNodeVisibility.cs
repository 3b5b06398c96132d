/*
 * Moves a map marker to the node of a newly selected target: it hides the marker, then shows it
 * again at that node's canvas position once the vanish animation ends. The target held before a
 * binding change is saved so that a repeat notice with the same target does not start the cycle
 * again.
 */
using TordeRel;
using System.Collections;
using UnityEngine;
public class CharacterMapNodeVisibility : Visibility {
  private RectTransform rt;
  private IBinding<TargetInfo> selectedTargetBinding;
  private VanishVisibilityAnimator vanishVisibilityAnimator;
  private LevelButtonsCreator lbc;

  private TargetInfo previousTarget;

  protected override IEnumerable AwakeEx() {
    yield return InitializationBehaviour.WaitAll(
      base.AwakeEx(),
      GetService(out selectedTargetBinding),
      GetService(out vanishVisibilityAnimator),
      GetService(out lbc)
    );

    rt = GetComponent<RectTransform>();
  }

  protected override void OnBeforeBindingChanged() {
    base.OnBeforeBindingChanged();

    previousTarget = selectedTargetBinding.Data;
  }
  protected override void OnServiceChanged() {
    base.OnServiceChanged();

    if (selectedTargetBinding.Data != null) {
      // A change in the level buttons creator also moves the marker, even when the target is the
      // same.
      if (HasChanged(selectedTargetBinding) && previousTarget != selectedTargetBinding.Data 
          || HasChanged(lbc)) {
        if(selectedTargetBinding.Data.GetTargetType() != TargetInfo.TargetType.BARRIER 
            && selectedTargetBinding.Data.GetTargetType() != TargetInfo.TargetType.REWARD) {
          // The handler is attached before hiding so that SetVisibleTrue runs when this vanish
          // ends. Barrier and reward targets skip the move.
          vanishVisibilityAnimator.OnNextAnimationEnded += SetVisibleTrue; 
          SetVisible(false);
        }
      }
    }
  }

  public void SetVisibleTrue() {
    rt.anchoredPosition = lbc.getCanvasPositionOfTargetNode(selectedTargetBinding.Data);
    SetVisible(true);
  }
}
