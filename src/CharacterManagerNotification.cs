/*
 * Shows the notification when the character the manager determines to view differs from the
 * selected character's Id, and hides it when they match.
 */
using TordeRel;
using System.Collections;

public class CharacterManagerNotification : Visibility
{
    private CharacterManager characterManager;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll
            (
                base.AwakeEx(),
                GetService(ref characterManager)
            );
    }

    protected override void OnServiceChanged()
    {
        SetVisible(characterManager.DeterminedCharacterToView() != characterManager.SelectedCharacter.Id);
    }
}
