/*
 * Makes the character of the currently selected reward the root data for the bindings below it.
 * The character is looked up by the id stored in that reward's config.
 */
using System.Collections;
using TordeRel;

public class CharacterRewardRootBinding : RootBinding<Character>
{
    private CharacterManager characterManager;
    private IBinding<Reward> selectedRewardBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();
        yield return this.GetService<CharacterManager>(ref this.characterManager, null, false, true);
        yield return this.GetService<IBinding<Reward>>(ref this.selectedRewardBinding, null, false, true);
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if (this.selectedRewardBinding.Data == null)
            return;
        // The config is cast with as, so this expects the selected reward to carry a
        // CharacterRewardConfigEntry; any other config type gives null here.
        this.SetImmediate(this.characterManager.GetCharacter((this.selectedRewardBinding.Data.config as CharacterRewardConfigEntry).characterId));
    }
}
