/*
 * Builds the energy label as current/maximum. When energy is above the maximum, the current value
 * is wrapped in a TextMeshPro color tag.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CurAndMaxEnergyText : UIText<EnergyManager> {
  public Color stdColor;
  public Color moreThanMaxColor;

  private GarbageFreeStringBuilder sb = new GarbageFreeStringBuilder(32);

  protected override string GetText(EnergyManager service) {
    sb.Length = 0;
    if (service.energy > service.maximumEnergy) {
      sb.Append("<#");
      sb.Append(ColorToHex(moreThanMaxColor));
      sb.Append(">");
    }
    sb.Append(service.energy);
    if (service.energy > service.maximumEnergy) { sb.Append("</color>"); }
    sb.Append("/");
    sb.Append(service.maximumEnergy);
    return sb.ToString();
  }

  private string ColorToHex(Color32 color) {
    // Emits only RGB, two uppercase hex digits per channel, so alpha is dropped. For example,
    // (255,128,0) gives FF8000.
    return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
  }
}
