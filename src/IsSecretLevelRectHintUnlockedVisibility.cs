using System.Collections;
using TordeRel;

/// <summary>
/// Check if a secret level had an hint unlocked when failed and not played
/// </summary>
public class IsSecretLevelRectHintUnlockedVisibility : Visibility
{
	private IBinding<LevelTargetInfo> levelInfoBinding;

	private LevelRect parentRect;

	private LevelStateManager levelStateManager;
	
	protected override IEnumerable AwakeEx()
	{
		// Waits until the base setup and both services are ready, so levelStateManager is set
		// before the handler is subscribed below.
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(),
		                                             GetService(out levelInfoBinding),
		                                             GetService(out levelStateManager));
		
		// A missing LevelRect is not treated as an error here; the state handler reports it and
		// hides the marker.
		parentRect = GetComponentInParent<LevelRect>();

		// This is for loading after finished level, targetInfoFile is then loaded at the wrong time (after the menu stuff is already animated in (done in on Awake most likely)
		levelStateManager.StateChanged += LevelStateManager_StateChanged;
	}

	protected override void OnDestroyEx()
	{
		base.OnDestroyEx();
		// Unsubscribes so the state manager keeps no reference to this destroyed object.
		levelStateManager.StateChanged -= LevelStateManager_StateChanged;
	}

	private void LevelStateManager_StateChanged(LevelStateManager.LevelState state)
	{
		// Refreshes from the services first, so the visibility chosen below is the last one
		// applied.
		OnServiceChanged();
		if (parentRect == null)
		{
			UnityEngine.Debug.LogError("No level rect found as parent!");
			SetVisible(false);
			return;
		}

		if (!parentRect.secret)
		{
			UnityEngine.Debug.LogError("Parent level rect not set as Secret! -> Hints only allowed on secrets!");
			SetVisible(false);
			return;
		}

		// The marker stays hidden while no level target info is loaded.
		SetVisible(levelInfoBinding.Data != null && levelInfoBinding.Data.IsLevelSecretHintUnlocked(parentRect.id));
	}
}
