/*
 * Scrolls the level map so the selected target sits in the middle of the view. It animates along
 * an AnimationCurve, or jumps at once while loading. Awake gathers services, subscribes to target
 * selection and waits for the level buttons to sync. It then records the lowest and highest
 * numbered target of each path name and performs a first scroll. Each selection restarts the sync
 * coroutine, which resizes the content, scrolls and may then open the level or story layer. A
 * layer change interrupts a running scroll unless RewardWindow is set.
 */
using TordeRel;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

public class ScrollToSelectedLevelInMap : SyncInitializationBehaviour {
	
	public float speedFactor = 1;
	public AnimationCurve scrollAni;
	public RectTransform contentTransform;
	private RectTransform scrollRectTransform;
	private float lerpTime;
	private float curLerpTime;
	public float minThresholdToScrollCanvasSpace = 30;

	LevelButtonsCreator lbc;
	LoadingManager loader;

	LayerManager layerManager;

	public LayerState levelState;
	public LayerState storyState;

	private TargetInfo lastTarget;
	
	struct FirstAndLastLevelOfSpline
	{
		public TargetInfo first;
		public TargetInfo last;
		public FirstAndLastLevelOfSpline(TargetInfo first, TargetInfo last)
		{
			this.first = first;
			this.last = last;
		}
	} 

	/// <summary>
	/// Keyed by pathName; holds the targets with the smallest and largest assignedIdAtMap seen on
	/// that path.
	/// </summary>
	private Dictionary<string, FirstAndLastLevelOfSpline> firstAndLastTargetOfEachSpline = new Dictionary<string, FirstAndLastLevelOfSpline>();


	TargetManager targetManager;
	LevelPackages levelPackages;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(
			base.AwakeEx(),
			GetService(out lbc),
			GetService(out loader),
			GetService(out layerManager),
			GetService(out targetManager),
			GetService(out levelPackages));



		ScrollRect scrollRect = GetComponentInChildren<ScrollRect>(true);
		scrollRectTransform = scrollRect.GetComponent<RectTransform>();
		// The duration of the scroll is the time of the curve's last key; with a last key at 0.5
		// and speedFactor 2, a scroll lasts about 0.25 seconds.
		lerpTime = scrollAni.keys[scrollAni.keys.Length-1].time;
		
		targetManager.OnSelectedTargetSet += StartMapScrolling;


		
		yield return WaitForServiceSync(lbc);
		



		for(int p=0;p<levelPackages.levelPackages.Count;p++)
		{
			for(int s=0;s<levelPackages.levelPackages[p].targets.Count;s++)
			{
				var target = levelPackages.levelPackages[p].targets[s];
				if(!firstAndLastTargetOfEachSpline.ContainsKey(target.pathName))
				{
					firstAndLastTargetOfEachSpline.Add(target.pathName, new FirstAndLastLevelOfSpline(target, target));
				}
				else
				{
					// Example: ids 5, 3, 8 on one path give (5,5), then (3,5), then (3,8). The
					// struct is copied out, changed and written back, because the indexer returns
					// a copy.
					if(target.assignedIdAtMap < firstAndLastTargetOfEachSpline[target.pathName].first.assignedIdAtMap)
					{
						var first = firstAndLastTargetOfEachSpline[target.pathName];
						first.first = target;
						firstAndLastTargetOfEachSpline[target.pathName] = first;
					}
					else if(target.assignedIdAtMap > firstAndLastTargetOfEachSpline[target.pathName].last.assignedIdAtMap)
					{
						var last = firstAndLastTargetOfEachSpline[target.pathName];
						last.last = target;
						firstAndLastTargetOfEachSpline[target.pathName] = last;
					}
				}
				
			}
			
		}


		// First scroll after setup; lastTarget is still null here, so the layer checks in
		// StartMapScrolling are skipped.
		StartMapScrolling();


	}

	protected override void OnDestroyEx ()
	{
		base.OnDestroyEx ();
		// Unsubscribes so the target manager stops calling into a destroyed object.
		targetManager.OnSelectedTargetSet -= StartMapScrolling;
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if(HasChanged(layerManager) && !layerManager.IsSet("Windows", "RewardWindow") && SyncState==Coroutines.CustomCoroutines.SyncState.Syncing)
		{
			InterruptAndResetSyncronization();
		}
	}
	public void StartMapScrolling()
	{
		// After the first scroll, a selection made while the Screens layer is not Map, or while
		// Windows matches neither checked value, is only recorded and does not scroll.
		if(lastTarget != null)
		{
			if(!layerManager.IsSet("Screens", "Map") || (!layerManager.IsSet("Windows", string.Empty) && !layerManager.IsSet("Windows", "RewardWindow")))
			{
				lastTarget = targetManager.SelectedTarget;
				return;
			}
		}
		if(targetManager.SelectedTarget == null)
		{
			return;
		}
		// Restarting makes a new selection cancel a scroll still in progress.
		InterruptAndResetSyncronization();
		StartSyncronization();

	}

	FirstAndLastLevelOfSpline getFirstAndLastLevelOfMaxUnlockedSpline()
	{
		// Takes the last entry, in the dictionary's enumeration order, whose first target is
		// unlocked; Last throws if none is unlocked.
		return firstAndLastTargetOfEachSpline.Values.Last(x => x.first.IsTargetUnlocked());
	}

	protected override IEnumerable Sync(Coroutines.CustomCoroutines.SyncMode mode)
	{
		yield return WaitForServiceSync(lbc); //bissl umst√§ndlich, aber gutes practice :)
		var firstAndLast = getFirstAndLastLevelOfMaxUnlockedSpline();
		// The content height is the canvas y of that path's last target plus 1200, which bounds
		// how far the map can scroll.
		contentTransform.sizeDelta = new Vector2(contentTransform.sizeDelta.x, lbc.getCanvasPositionOfTargetNode(firstAndLast.last).y + 1200);
		
		// Scrolled positions are stored as negative y (see the assignments below), so Abs yields a
		// positive offset.
		float lastScrollRectPositionY = Mathf.Abs(contentTransform.anchoredPosition.y);
		// Centres the target and clamps to the scrollable range; target y 2000 with view height
		// 800 gives 1600, kept only if content height minus 800 is at least 1600.
		float nextScrollRectPositionY = Mathf.Clamp(lbc.getCanvasPositionOfTargetNode(targetManager.SelectedTarget).y - scrollRectTransform.rect.height/2, 0, contentTransform.sizeDelta.y - scrollRectTransform.rect.height);

		
		// While loading it jumps straight to the position, with no animation and no layer change.
		if(loader.State==LoadingManager.LoadingState.Loading)
		{
			contentTransform.anchoredPosition = new Vector2(contentTransform.anchoredPosition.x, - nextScrollRectPositionY);
			lastTarget = targetManager.SelectedTarget;
		}
		else 
		{
			// Animates on a new target, or if the offset scaled by half the content height exceeds
			// the threshold; 100 to 100.02 with height 3000 gives 30, which does not exceed 30.
			if(lastTarget!=targetManager.SelectedTarget || Mathf.Abs((lastScrollRectPositionY-nextScrollRectPositionY)*contentTransform.sizeDelta.y/2f)>minThresholdToScrollCanvasSpace)
			{
				curLerpTime = 0;
				lastTarget = targetManager.SelectedTarget;
				
				while(curLerpTime<=lerpTime)
				{
					
					curLerpTime+=Time.deltaTime*speedFactor;
					
					float posY = Mathf.Lerp(lastScrollRectPositionY, nextScrollRectPositionY, scrollAni.Evaluate(curLerpTime/lerpTime));
					contentTransform.anchoredPosition = new Vector2(contentTransform.anchoredPosition.x, - posY);
					yield return null;
				}
			}

			// The info layer opens only after any scroll has finished.
			if(targetManager.ShowTargetInfo)
				SetLayer();
		}



	}

	private void SetLayer()
	{
		// Target types other than LEVEL and STORY set no layer.
		switch(targetManager.SelectedTarget.GetTargetType())
		{
		case TargetInfo.TargetType.LEVEL:
			layerManager.Set(levelState);
			break;
		case TargetInfo.TargetType.STORY:
			layerManager.Set(storyState);
			break;
		}
	}

}
