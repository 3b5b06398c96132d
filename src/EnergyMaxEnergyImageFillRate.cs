/*
 * Fills an image in proportion to current energy over maximum energy, updated when a service
 * reports a change.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TordeRel;

public class EnergyMaxEnergyImageFillRate : TordeRel.InitializationBehaviour {
  private EnergyManager eManager;
  private Image image;

  protected override IEnumerable AwakeEx() {
    yield return InitializationBehaviour.WaitAll(
      base.AwakeEx(),
      GetService(out eManager));

    image = GetComponent<Image>();
  }

  protected override void OnServiceChanged() {
    base.OnServiceChanged();

    // The float casts keep fractions, so 3/10 gives 0.3. Clamp01 caps overflow energy at full, so
    // 12/10 gives 1.
    image.fillAmount = Mathf.Clamp01((float)eManager.energy / (float)eManager.maximumEnergy);
  }
}
