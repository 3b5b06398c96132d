/*
 * Selects the configured first story automatically when the map screen is shown and that story's
 * level is not yet done. Awake waits for its services, then waits until loading reaches Loaded and
 * the level buttons have synced, and only then looks the story up by name.
 */
using System.Collections;
using TordeRel;
using UnityEngine;
public class FirstStoryAutoStarter : InitializationBehaviour {

	public string firstStoryName;
	
	private TargetManager targetManager;
	private TargetProfile targetProfile;
	private LayerManager layerManager;
	private LevelButtonsCreator lbc;
	private LoadingManager loadingManager;
	private StoryTargetInfo story;

	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService(ref targetManager),
			GetService(ref targetProfile),
			GetService(ref layerManager),
			GetService(ref lbc),
			GetService(ref loadingManager)
		);
	
		while (loadingManager.State != LoadingManager.LoadingState.Loaded){
			yield return null;
		}
		yield return WaitForServiceSync(lbc);
			
		// The cast yields null if no target has that name or it is not a StoryTargetInfo, which
		// keeps the auto-selection from running.
		story = lbc.GetTargetObjectByTargetName(firstStoryName) as StoryTargetInfo;
			
	}
	
	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged ();
		
		if( HasChanged(layerManager) && story != null && layerManager.IsSet ("Screens", "Map") && ! targetProfile.IsLevelDone (story)) {
			targetManager.SetSelectedTarget (story, true, 0f);
			SingletonInitializationBehaviour<StoryManager>.instance.story = story;
		}
	}
}
