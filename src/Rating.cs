/*
 * Opens the rating window on return to the main menu when lastNewlyFinishedLevel names one of the
 * listed levels. This is skipped if the rate button was already clicked or the app-store link is
 * missing or unsupported. The field is cleared whenever a level starts, so only a newly finished
 * level can trigger it. The window appears only after a coroutine has waited for LoadingManager to
 * finish loading.
 */
using System.Linq;
using UnityEngine;
using TordeRel;
using TordeRel.Coroutines;

public class Rating : InitializationBehaviour
{
	[Tooltip("Ids of the levels in which the rating dialog appears.")]
	[SerializeField]
	private string[] occurrances;
	
	[System.NonSerialized]
	public LevelTargetInfo lastNewlyFinishedLevel;
	
	private StatisticsProfile statisticsProfile;
	private LoadingManager loadingManager;
	private SceneState sceneState;
	
	private CustomCoroutines.CoroutineEx waitForLoadingManager;

	protected override System.Collections.IEnumerable AwakeEx ()
	{
		yield return InitializationBehaviour.WaitAll( base.AwakeEx(), 
								this.GetService( out statisticsProfile ),
								this.GetService( out sceneState ) );
		
		// The scene state subscription is made only after the services are ready, and OnDestroyEx
		// removes it.
		sceneState.StateChanged += OnSceneStateChanged;	
	}

	protected override void OnDestroyEx ()
	{
		if (sceneState != null)
		{
			sceneState.StateChanged -= OnSceneStateChanged;	
		}
		
		base.OnDestroyEx ();
	}
	
	private void OnSceneStateChanged( SceneState.State state )
	{
		if (lastNewlyFinishedLevel == null)
		{
			return;
		}
		
		if (state == SceneState.State.MainMenu)
		{
			// Requiring waitForLoadingManager to be null stops a second coroutine from starting
			// while one is still waiting.
			if (occurrances.Contains(lastNewlyFinishedLevel.name) && !statisticsProfile.ratingButtonClicked && 
				AppStoreLink.DoesInstanceExist() && AppStoreLink.Instance.platform != AppStoreLink.Platform.Unsupported &&
				waitForLoadingManager == null)
			{
				StartCoroutine(WaitForLoadingManager(), ref waitForLoadingManager);
			}
		}
		else if (state == SceneState.State.Level)
		{
			// Entering a level clears the field, so the next main menu visit needs a newly
			// finished level again.
			lastNewlyFinishedLevel = null;
		}
	}

	private System.Collections.IEnumerable WaitForLoadingManager()
	{
		// May be null if loaded async. If so we wait for him to appear.
		if( loadingManager == null )
		{
			yield return WaitForServiceAlive< LoadingManager>();
            yield return this.GetService<LoadingManager>(out loadingManager);
		}
		
		// Checks the loading state once per frame until loading has finished.
		while( loadingManager.State != LoadingManager.LoadingState.Loaded )
		{
			yield return null;
		}

		FindObjectOfType<LayerManager>().Set( "Windows", "RatingWindow", true );
		// Clearing the handle lets a later visit to the main menu start the coroutine again.
		waitForLoadingManager = null;
	}
}
