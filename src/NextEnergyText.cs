/*
 * Every frame fills the localized LC_EnergyTimer template with the time till the next free energy,
 * reloading the template only when the localizer changes.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class NextEnergyText : InitializationBehaviour {
    private EnergyManager energyManager;
    private Localizer localizer;
    private TMPro.TextMeshProUGUI text;
    private string template;
    
    protected override IEnumerable AwakeEx() {
        yield return WaitAll(base.AwakeEx(), GetService(ref this.energyManager), GetService(ref this.localizer));
        text = GetComponent<TMPro.TextMeshProUGUI>();
    }

    protected override void OnServiceChanged() {
        base.OnServiceChanged();
        // Keeps the lookup out of Update, so the per-frame work is just a string replace on the
        // cached template.
        if (HasChanged(localizer)) {
            this.template = localizer.Text("LC_EnergyTimer");
        }
    }

    void Update() {
        // Any {time} token in the localized template is replaced; a template without the token is
        // shown unchanged.
        this.text.text = this.template.Replace("{time}", this.energyManager.timeTillNextFreeEnergyAsFormatedString);
    }
}
