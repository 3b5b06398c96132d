using System.Collections;
using TordeRel;

/// <summary>
/// The text of the tutorial showing.
/// </summary>
public class TutorialText : LocalizedText
{
	TutorialManager tutorialManager;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref tutorialManager));
	}

	protected override string GetKey()
	{
		return tutorialManager.tutorialLokaString;
	}
}
