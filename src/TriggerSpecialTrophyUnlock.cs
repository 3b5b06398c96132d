/*
 * A button that calls Trigger on the selected-level binding when clicked.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class TriggerSpecialTrophyUnlock : CSButton {
  private SelectedLevelBinding binding;

  protected override IEnumerable AwakeEx() {
    yield return InitializationBehaviour.WaitAll(
      base.AwakeEx(),
      GetService(out binding)
    );
  }

  protected override void OnClicked() {
    // Clicks made while no level is selected are ignored.
    if (binding.Data == null) { return; }

    binding.Trigger();
  }
}
