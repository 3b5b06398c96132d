/*
 * Shows the selected level's gathered rewards over its total reward count, as in 2/5, in the
 * attached TextMeshPro label.
 */
using System.Collections;
using TordeRel;
using TMPro;
using UnityEngine;

public class LevelSecretCounterText : InitializationBehaviour {
    private IBinding<LevelTargetInfo> selectedLevelBinding;
    private TextMeshProUGUI text;
    
    protected override IEnumerable AwakeEx() {
        yield return WaitAll(base.AwakeEx(), GetService(ref this.selectedLevelBinding));
        this.text = GetComponent<TextMeshProUGUI>();
    }

    protected override void OnServiceChanged() {
        base.OnServiceChanged();
        // Updates only when this binding itself changed and holds a level; a null level leaves the
        // previous text in place instead of clearing it, unlike other changed services which are
        // ignored.
        if (HasChanged(selectedLevelBinding) && selectedLevelBinding.Data != null) {
            this.text.text =
                selectedLevelBinding.Data.GetGatheredRewardCount() + "/" +
                selectedLevelBinding.Data.GetRewardCount();
        }
    }
}
