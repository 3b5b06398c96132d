/*
 * Sets an image's fill amount from the energy manager's progress toward the next energy point,
 * read every frame.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using TordeRel;

public class EnergyTimerImageFillRate : TordeRel.InitializationBehaviour {
  private EnergyManager eManager;
  private Image image;

  /// <summary>
  /// Defaults to 0, so if the first reading is exactly 0, the image keeps its scene fill until the
  /// value changes.
  /// </summary>
  private float previousPercentTimeTillNextEnergy;

  protected override IEnumerable AwakeEx() {
    yield return InitializationBehaviour.WaitAll(
      base.AwakeEx(),
      GetService(out eManager));

    image = GetComponent<Image>();
  }

  private void Update() {
    float percent = eManager.percentTimeTillNextEnergy;
    if(percent != previousPercentTimeTillNextEnergy) {
      image.fillAmount = percent;
      previousPercentTimeTillNextEnergy = percent;
    }
  }
}
