using UnityEngine;
using System.Collections;
using TordeRel;

/// <summary>
/// When enabled, picks one of three win-screen sounds from the state of the level's special trophy.
/// </summary>
public class PlayWinScreenSound : InitializationBehaviour
{
	IBinding<LevelTargetInfo> levelInfoBinding;

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(
			base.AwakeEx(),
			GetService(out levelInfoBinding)
		);
	}

	protected override void OnEnableEx() {
		base.OnEnableEx();

		LevelTargetInfo levelInfo = levelInfoBinding.Data;
		ATrophy specialTrophy =	levelInfo.GetTrophyBinding(4);

		// Branch order matters: a newly collected special trophy comes first; then a special
		// trophy that is unlocked, not gathered at start and already unlocked when the level began
		// plays cheers only; every other case plays the plain win sound.
		if (levelInfo.IsSpecialTrophyUnlocked()
			&& !specialTrophy.alreadyGatheredOnLevelstart 
			&& levelInfo.IsLevelTrophyCollected(specialTrophy.Id)) {
			AudioController.Play("winscreen_getspecialtrophy");
		} else if (levelInfo.IsSpecialTrophyUnlocked()
			&& !specialTrophy.alreadyGatheredOnLevelstart 
			&& levelInfo.WasSpecialTrophyUnlockedOnLevelstart()) {
			AudioController.Play("winscreen_show_cheersonly");
		} else {
			AudioController.Play("winscreen_show");
		}
	}

}
