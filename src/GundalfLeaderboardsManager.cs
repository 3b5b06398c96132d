/*
 * Sends leaderboard scores to GamersNetwork when the jelly or trophy statistics change. Each
 * change queues a delegate at most once, and the queue is flushed while the active scene is
 * "MainMenu" or on the next switch into it. Nothing is queued at startup, so scores go out only
 * after a change event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TordeRel;
using TordeRel.GamersNetwork;

public class GundalfLeaderboardsManager : InitializationBehaviour
{
	public const string Jellies = "Jellies";
	public const string Crowns = "Crowns";

	System.Action LevelJelliesGatheredAction;
	System.Action CrownsGatheredAction;
	
	/// <summary>
	/// Pending score submissions. Duplicates are rejected by delegate equality in AddReportAction.
	/// </summary>
	List<System.Action> reportActions = new List<System.Action>();

	StatisticsProfile statisticsProfile;
	
	private void AddReportAction(System.Action reportAction) //to avoid multiple identical calls at the same time
	{
		if(!reportActions.Contains(reportAction))
		{
			reportActions.Add(reportAction);
			SceneBasedReport();
		}
	}
	
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), this.GetService(ref statisticsProfile, null, false, true));
		
		AddStatisticEventReports();
		
		SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;
	}
	
	private void AddStatisticEventReports()
	{
		// Raw counters are reported as scores, not fractions. Each delegate reads the profile when
		// it is invoked, so the value sent is the one at flush time.
		LevelJelliesGatheredAction = () => Report(Jellies, statisticsProfile.levelJellies);
		CrownsGatheredAction = () => Report(Crowns, statisticsProfile.specialTrophies);

		// Static events. OnDestroyEx removes both handlers.
		StatisticsProfile.JelliesChanged += StatisticsProfile_LumsChanged;
		StatisticsProfile.TrophiesChanged += StatisticsProfile_TrophiesChanged;
	}

	private void StatisticsProfile_TrophiesChanged()
	{
		AddReportAction(CrownsGatheredAction);
	}

	private void StatisticsProfile_LumsChanged()
	{
		AddReportAction(LevelJelliesGatheredAction);
	}

	protected override void OnDestroyEx()
	{
		base.OnDestroyEx();
		
		StatisticsProfile.JelliesChanged -= StatisticsProfile_LumsChanged;
		StatisticsProfile.TrophiesChanged -= StatisticsProfile_TrophiesChanged;
		SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
	}
	
	void SceneBasedReport()
	{
		if (SceneManager.GetActiveScene ().name.Equals ("MainMenu"))
		{
			ReportLeaderboardsNow ();
		}
	}
	
	void SceneManager_activeSceneChanged (Scene oldScene, Scene newScene)
	{
		SceneBasedReport ();
	}
	
	/// <summary>
	/// Com with Google Play Services
	/// </summary>
	public void ReportLeaderboardsNow()
	{
		// Count is re-read on every pass and the list is cleared only after all actions have run.
		for(int i=0; i < reportActions.Count; i++)
		{
			reportActions[i].Invoke();
		}
		reportActions.Clear();
	}
	
	private void Report(string id, long score = 0)
	{
		GamersNetwork.ReportLeaderboardScore(id, score);
	}
}
