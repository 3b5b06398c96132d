/*
 * Plays the inherited value-changed effect whenever the energy profile raises EnergyOffset, and
 * stays subscribed only while enabled.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using TordeRel;

public class EnergyChangedEffect : ValueChangedEffect {
  private EnergyProfile energyProfile;

  protected override IEnumerable AwakeEx() {
    yield return InitializationBehaviour.WaitAll(
      base.AwakeEx(),
      GetService(out energyProfile));
  }

  protected override void OnEnableEx() {
    base.OnEnableEx();
    energyProfile.EnergyOffset += OnValueChanged;
  }

  protected override void OnDisableEx() {
    // Covers the case where the object is disabled before AwakeEx has set the profile.
    if (energyProfile != null) {
      energyProfile.EnergyOffset -= OnValueChanged;
    }

    base.OnDisableEx();
  }
}
