using System.Collections;
using TordeRel;

/// <summary>
/// Opens the mini-game screen when the main menu loads and a finished level asked for it.
/// </summary>
public class MiniGameScreenOpener : InitializationBehaviour
{
	public LayerState miniGameScreen = new LayerState("Screens", "MiniGame");

	protected override IEnumerable AwakeEx()
	{
		MiniGameManager miniGameManager = null;
		LayerManager layerManager = null;
		yield return WaitAll(base.AwakeEx(), GetService(ref miniGameManager), GetService(ref layerManager));
		if (miniGameManager.showMinigameScreenOnNextMainMenuSceneLoad) {
			miniGameManager.showMinigameScreenOnNextMainMenuSceneLoad = false;
			layerManager.Set(miniGameScreen);
		}
	}
}
