using System.Collections;
using TordeRel;

/// <summary>
/// The character screen's pager: which character is shown, and from which side the next one
/// comes in. Opening the screen shows a new character first, or else the selected one, and marks
/// all characters as seen.
/// </summary>
public class CharacterViewManager : InitializationBehaviour
{
	CharacterManager characterManager;
	int previouslyViewedCharacterId;

	public int CurrentlyViewedCharacterId { get; private set; }

	/// <summary>
	/// Binds its character panels, in order, to the characters of the roster.
	/// </summary>
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref characterManager));
		var panels = GetComponentsInChildren<CharacterRootBinding>(true);
		for (int i = 0; i < panels.Length && i < characterManager.characters.Count; i++) {
			panels[i].SetImmediate(characterManager.characters[i]);
		}
	}

	protected override void OnEnableEx()
	{
		base.OnEnableEx();
		ViewCharacter(characterManager.DeterminedCharacterToView());
		characterManager.SetAllCharactersVisited();
	}

	public void ViewCharacter(int characterId)
	{
		previouslyViewedCharacterId = CurrentlyViewedCharacterId;
		CurrentlyViewedCharacterId = characterId;
		SetChanged();
	}

	/// <summary>
	/// A character before the one viewed so far comes in from the left.
	/// </summary>
	public bool AnimateFromLeft()
	{
		return CurrentlyViewedCharacterId < previouslyViewedCharacterId;
	}
}
