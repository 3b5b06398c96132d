/*
 * Supplies the CharacterManager's current selection as binding data and forwards the manager's
 * change notifications, so bound views refresh when the selection changes.
 */
using TordeRel;

// Binds to the currently selected character
public class SelectedCharacterBinding : Binding<Character>
{
    CharacterManager manager;

    protected override System.Collections.IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out manager)
        );
    }

    protected override Character GetData()
    {
        return manager.SelectedCharacter;
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(manager))
        {
            SetChanged();
        }
    }
}
