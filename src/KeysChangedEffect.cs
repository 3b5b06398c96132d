/*
 * Connects the base value-changed effect to the keys profile's KeysOffset event while enabled,
 * subscribing in OnEnableEx and unsubscribing in OnDisableEx.
 */
using System.Collections;
using TordeRel;

public class KeysChangedEffect : ValueChangedEffect
{
    private KeysProfile keysProfile;
    
    protected override IEnumerable AwakeEx() {
        yield return WaitAll(base.AwakeEx(), GetService(ref this.keysProfile));
    }

    protected override void OnEnableEx() {
        base.OnEnableEx();
        keysProfile.KeysOffset += OnValueChanged;
    }

    protected override void OnDisableEx() {
        // Skips unsubscribing when the profile was never resolved, so disabling before AwakeEx
        // finishes does not touch a null reference.
        if (this.keysProfile != null) {
            keysProfile.KeysOffset -= OnValueChanged;
        }
        base.OnDisableEx();
    }
}
