/*
 * Shows this element only while its bound character has the same Id as the selected character.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class IsCharacterSelectedVisibility : ACharacterInfoBindingVisibility {
  private SelectedCharacterBinding selectedCharbinding;

  protected override IEnumerable AwakeEx() {
    yield return InitializationBehaviour.WaitAll(
      base.AwakeEx(),
      GetService(out selectedCharbinding)
      );
  }

  protected override void OnServiceChanged() {
    base.OnServiceChanged();

    // Runs only when the selection changes. While this element's own binding is unbound,
    // visibility is left as it is.
    if (HasChanged(selectedCharbinding) && binding.IsBound) {
      SetVisible(selectedCharbinding.Data.Id == binding.Data.Id);
    }
  }
}
