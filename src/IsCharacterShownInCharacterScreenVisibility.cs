/*
 * Shows this object only while its bound character is the one the character view manager currently
 * displays.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class IsCharacterShownInCharacterScreenVisibility : Visibility {
    private IBinding<Character> binding;

    private CharacterViewManager viewManager;

    protected override IEnumerable AwakeEx() {
            yield return WaitAll(base.AwakeEx(),
            GetService(ref this.binding, retry: true),
            GetService(ref this.viewManager, retry: true)
            );
    }

    protected override void OnServiceChanged() {
        base.OnServiceChanged();
        // Recomputed on every service change; a null bound character hides the object.
        this.SetVisible(this.binding.Data != null && this.viewManager.CurrentlyViewedCharacterId == this.binding.Data.Id);
    }
}
