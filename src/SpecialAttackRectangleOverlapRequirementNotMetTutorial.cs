/*
 * Shows the tutorial named by tutorialID, with its localisation string, when the character's
 * collider enters this trigger. This happens only while the level is Playing and that tutorial is
 * not yet completed.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class SpecialAttackRectangleOverlapRequirementNotMetTutorial : InitializationBehaviour {
	public string tutorialID;
	public string tutorialLokaString;

	private CharacterPhysics charPhysics;
	private TutorialManager tutorialManager;
	private LevelStateManager levelStateManager;

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(
			base.AwakeEx(),
			GetService(out charPhysics),
			GetService(out tutorialManager),
			GetService(out levelStateManager)
		);
	}

	public void OnTriggerEnter2D(Collider2D coll) {
		if (coll == this.charPhysics.characterCollider
			&& this.levelStateManager.State == LevelStateManager.LevelState.Playing
			&& !this.tutorialManager.IsCompleted(this.tutorialID)) {

			// The level state is notified first, then the tutorial manager displays the text.
			this.levelStateManager.ShowTutorial();
			this.tutorialManager.ShowTutorial(this.tutorialID, this.tutorialLokaString);

		}
	}

}
