/*
 * Shows the bound character's name or description, chosen by the field set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Display text of the selected field
/// </summary>
public class SetCharacterFieldText : UIText<TordeRel.IBinding<Character>> {
  public enum Field {
    NAME,
    DESCRIPTION
  }

  public Field field;

  private GarbageFreeStringBuilder sb = new GarbageFreeStringBuilder(256);

  protected override string GetText(TordeRel.IBinding<Character> service) {
    // Resetting Length lets one builder be reused on every refresh.
    sb.Length = 0;

    switch (field) {
      case Field.NAME:
        sb.Append(service.Data.name);
        break;
      case Field.DESCRIPTION:
        sb.Append(service.Data.description);
        break;
    }

    return sb.ToString();
  }
}
