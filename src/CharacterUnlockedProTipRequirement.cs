/*
 * Pro-tip condition on unlocked characters, using the character manager fetched during
 * initialization.
 */
using System.Collections;
using TordeRel;

public class CharacterUnlockedProTipRequirement : AProTipRequirement
{
	private CharacterManager characterManager;

	public System.Collections.Generic.List<int> characterIds;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref characterManager));
	}

	public override bool isRequirementMet()
	{
		// With ids listed, the condition holds if any unlocked character has one of them: unlocked
		// ids {1, 4} and characterIds {4} is met. With an empty list, it holds once more than one
		// character is unlocked.
		if (characterIds.Count != 0)
		{
			return characterManager.unlockedCharacters.Exists((Character x) => characterIds.Contains(x.Id));
		}
		return characterManager.unlockedCharacters.Count > 1;
	}
}
