/*
 * Shows the full energy cost to start the bound level in the attached TextMeshPro label,
 * recomputed on every service change.
 */
using System.Collections;
using TordeRel;
using TMPro;

public class LevelStartEnergyText : InitializationBehaviour {
    private IBinding<LevelTargetInfo> binding;
    private TextMeshProUGUI text;
    
    protected override IEnumerable AwakeEx() {
        yield return WaitAll(base.AwakeEx(), GetService(ref this.binding));
        this.text = GetComponent<TextMeshProUGUI>();
    }

    protected override void OnServiceChanged() {
        base.OnServiceChanged();
        // A null level clears the label to an empty string rather than keeping the previous cost.
        this.text.text = this.binding.Data != null ? this.binding.Data.GetFullEnergyCostsToStart().ToString() : string.Empty;
    }
}
