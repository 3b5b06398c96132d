/*
 * A button that asks the character view manager to show the bound character, passing that
 * character's Id.
 */
using TordeRel;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class SwapCharacterButton : CSButton {
  private CharacterViewManager viewManager;
  private TordeRel.IBinding<Character> binding;

  protected override IEnumerable AwakeEx() {
    yield return InitializationBehaviour.WaitAll(
      base.AwakeEx(),
      GetService(out viewManager),
      GetService(out binding)
      );
  }

  protected override void OnClicked() {
    // The Id is read from the binding at click time.
    viewManager.ViewCharacter(binding.Data.Id);
	}
}
