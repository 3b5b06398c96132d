/*
 * Shows its object only while the keys profile holds at least one key; a count of zero or below
 * hides it.
 */
using System.Collections;
using TordeRel;

public class Min1KeyVisibility : Visibility
{
    private KeysProfile profile;

    protected override IEnumerable AwakeEx() {
        yield return WaitAll(base.AwakeEx(), GetService(ref profile));
    }
 
    protected override void OnServiceChanged() {
        base.OnServiceChanged();
        SetVisible(profile.keys > 0);
    }
}
