/*
 * Shows the current energy as plain text by checking the energy manager every frame.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using TordeRel;

public class CurEnergyText : InitializationBehaviour {
  /// <summary>
  /// Starts at -1 so the first Update writes the text, unless energy already reads -1.
  /// </summary>
  private int previousEnergy = -1;

  private EnergyManager energyManager;
  private TextMeshProUGUI text;

  protected override IEnumerable AwakeEx() {
    yield return InitializationBehaviour.WaitAll(
      base.AwakeEx(),
      GetService(out energyManager)
      );

    text = GetComponent<TextMeshProUGUI>();
  }

  private void Update() {
    int curEnergy = energyManager.energy;
    // Setting the text only on a change avoids building a new string every frame.
    if (curEnergy != previousEnergy) {
      text.text = curEnergy.ToString();
      previousEnergy = curEnergy;
    }
  }
}
