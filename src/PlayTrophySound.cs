/*
 * When enabled, chooses between two trophy sounds using the bound level info and trophy.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class PlayTrophySound : InitializationBehaviour
{
	IBinding<LevelTargetInfo> levelInfoBinding;
	IBinding<ATrophy> trophyBinding;

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(
			base.AwakeEx(),
			GetService(out levelInfoBinding),
			GetService(out trophyBinding)
		);
	}

	protected override void OnEnableEx() {
		base.OnEnableEx();

		LevelTargetInfo levelInfo = levelInfoBinding.Data;
		ATrophy trophy = trophyBinding.Data;
		
		// The "get" sound plays only for a trophy that is collected in this level and was not
		// already gathered at level start; otherwise the "show" sound plays.
		if (!trophy.alreadyGatheredOnLevelstart 
				&& levelInfo.IsLevelTrophyCollected(trophy.Id)) {
			AudioController.Play("winscreen_gettrophy");
		} else {
			AudioController.Play("winscreen_showtrophy");
		}
	}

}
