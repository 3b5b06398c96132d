/*
 * Writes the energy manager's formatted time till the next free energy into the attached
 * TextMeshPro label every frame, after AwakeEx has resolved the service and the component.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

public class EnergyTimerText : InitializationBehaviour
{
    private EnergyManager energyManager;
    private TMPro.TextMeshProUGUI text;
    private string template = "{time}";
    
    protected override IEnumerable AwakeEx() {
        yield return WaitAll(base.AwakeEx(), GetService(ref this.energyManager));
        text = GetComponent<TMPro.TextMeshProUGUI>();
    }

    void Update() {
        // Only the {time} token is replaced, and it is rebuilt each frame with no change check so
        // the countdown stays current.
        this.text.text = this.template.Replace("{time}", this.energyManager.timeTillNextFreeEnergyAsFormatedString);
    }
}
