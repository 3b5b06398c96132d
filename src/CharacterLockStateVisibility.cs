/*
 * Shows the object only when a bound character exists and its state is in visibleOn; an empty list
 * hides it. The check runs again on each OnServiceChanged call.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;

public class CharacterLockStateVisibility : Visibility
{
    private CharacterRootBinding binding;

    public List<SerializedCharacter.CharacterState> visibleOn = new List<SerializedCharacter.CharacterState>();

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll
           (
               base.AwakeEx(),
               GetService(ref binding)
           );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        SetVisible(binding != null && visibleOn.Exists(x => x == binding.Data.CharacterState));
    }
}
