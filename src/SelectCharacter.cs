/*
 * A button that, when clicked, makes the character in its binding the character manager's selected
 * character.
 */
using TordeRel;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectCharacter : CSButton {
  private TordeRel.IBinding<Character> binding;
  private CharacterManager manager;

  protected override IEnumerable AwakeEx() {
    yield return InitializationBehaviour.WaitAll(
      base.AwakeEx(),
      GetService(out binding),
      GetService(out manager)
      );
  }

  protected override void OnClicked() {
    // The binding is read at click time, so rebinding later changes which character gets selected.
    manager.SelectedCharacter = binding.Data;
  }
}
