/*
 * Shows this element each frame exactly while the cheat GUI singleton is enabled.
 */
using TordeRel;
using TordeRel.CheatGui;

public class IsCheatGuiActiveVisibility : Visibility
{
    private void Update()
    {
        SetVisible(SingletonMonoBehaviour<CheatGui>.Instance.enabled);
    }
}
