/*
 * Plays "menu_music" once loading reaches Loaded, unless that music is already playing.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class MenuMusic : InitializationBehaviour
{
	LoadingManager loadingManager;
	SceneState sceneState;

	protected override IEnumerable AwakeEx() {
		yield return WaitAll(
			base.AwakeEx(),
			GetService(out loadingManager),
			GetService(out sceneState)
		);
	}

	protected override void OnServiceChanged() {
		base.OnServiceChanged();
		
		if (loadingManager.State == LoadingManager.LoadingState.Loaded)
		{
			// When the previous scene state was the splash screen, the first sub-item's random
			// start position is turned off before playback.
			if (sceneState.previousState == SceneState.State.SplashScreen)
			{
				AudioController.GetAudioItem("menu_music").subItems[0].RandomStartPosition = false;
			}

			if (!AudioController.IsPlaying("menu_music"))
			{
				AudioController.PlayMusic("menu_music");
			}
		}
	}

}
