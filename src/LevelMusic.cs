/*
 * Starts "level_music" once the loading manager reports Loaded, and adds a cheat-GUI panel that
 * shows the track's name and replays it from a reset sequence.
 */
using UnityEngine;
using System.Collections;
using TordeRel.CheatGui;
using TordeRel;
using Cursor = TordeRel.CheatGui.Cursor;

public class LevelMusic : InitializationBehaviour
{
	LoadingManager loadingManager;

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(
			base.AwakeEx(),
			GetService(out loadingManager)
		);
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();
		
		// The IsPlaying check keeps repeated service-change callbacks from restarting music that
		// is already playing.
		if (loadingManager.State == LoadingManager.LoadingState.Loaded
			&& !AudioController.IsPlaying("level_music"))
		{
			AudioController.PlayMusic("level_music");
		}
	}

	[CheatGuiCustomContent]
	Cursor ChangeLanguage(Cursor cursor) {

		Rect controlPart = cursor.Allocate(CheatGui.buttonHeight);
		GUI.Label(controlPart, AudioController.GetAudioItem("level_music").Name);

		controlPart = cursor.Allocate(CheatGui.buttonHeight);
		if (GUI.Button(controlPart, "Random Track")) {
			// The music is stopped before ResetSequence and Play, so the replay starts from the
			// reset sequence.
			AudioController.Stop("level_music");
			AudioController.GetAudioItem("level_music").ResetSequence();
			AudioController.Play("level_music");
		}

		return cursor;
	}

}
