/*
 * Queues achievement progress reports as profile statistics change and sends them to GamersNetwork
 * only while the active scene is "MainMenu". AwakeEx waits for the three profile services, then
 * AddStatisticEventReports builds one delegate per category and subscribes the Add…ReportAction
 * handlers to the static profile events. Each handler puts its delegate into reportActions at most
 * once. The list is flushed at once when already in "MainMenu", otherwise on the next scene change
 * into it. OnDestroyEx removes every subscription made here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TordeRel;
using TordeRel.GamersNetwork;

public class GundalfAchievementsManager : InitializationBehaviour
{
	/// <summary>
	/// Achievement IDs passed unchanged to GamersNetwork.ReportAchievement.
	/// </summary>
	public const string Jumps1 = "Jumps1";
	public const string Jumps2 = "Jumps2";
	public const string Jumps3 = "Jumps3";

	public const string PlayerLevel1 = "PlayerLevel1";
	public const string PlayerLevel2 = "PlayerLevel2";
	public const string PlayerLevel3 = "PlayerLevel3";

	public const string Jellies1 = "Jellies1";
	public const string Jellies2 = "Jellies2";
	public const string Jellies3 = "Jellies3";

	public const string Trophies200 = "Trophies200";

	public const string STrophies70 = "STrophies70";

	public const string Secrets20 = "Secrets20";

	public const string ThreeCharsHatched = "ThreeCharsHatched";
	
	public const string Deaths500 = "Deaths500";

	public const string AirTime4h = "AirTime4h";

	/// <summary>
	/// Each threshold is the count that makes 100%: Report receives the current counter divided by
	/// it.
	/// </summary>
	public const int Jumps1Threshold = 1000;
	public const int Jumps2Threshold = 10000;
	public const int Jumps3Threshold = 25000;

	public const int Jellies1Threshold = 1000;
	public const int Jellies2Threshold = 5000;
	public const int Jellies3Threshold = 10000;

	public const int PlayerLevel1Threshold = 10;
	public const int PlayerLevel2Threshold = 20;
	public const int PlayerLevel3Threshold = 40;

	public const int Trophies200Threshold = 200;

	public const int STrophies70Threshold = 70;

	public const int Secrets20Threshold = 20;
	
	public const int Deaths500Threshold = 500;

	/// <summary>
	/// Four hours written as 14,400,000. An airTime of 7,200,000 reports 50%.
	/// </summary>
	public const int AirTime4hThreshold = 4 * 60 * 60 * 1000;

	/// <summary>
	/// Multicast delegates built in AddStatisticEventReports. One invocation reports every tier of
	/// a category. Each field stays the same instance, which is what makes the queue's Contains
	/// check work.
	/// </summary>
	System.Action JumpAction;
	System.Action LevelJelliesGatheredAction;
	System.Action PlayerLevelReached;
	System.Action TrophiesGatheredAction;
	System.Action SecretRoomEnteredAction;
	System.Action ThreeCharHatchedAction;
	System.Action DiedAction;
	System.Action AirTimeAction;

	List<System.Action> reportActions = new List<System.Action>();

	StatisticsProfile statisticsProfile;
	CharacterProfile characterProfile;
	PlayerProfile playerProfile;

	/// <summary>
	/// Contains uses delegate equality. A category already pending is not queued twice, so several
	/// change events before the next flush produce one report with the latest values.
	/// </summary>
	private void AddReportAction(System.Action reportAction) //to avoid multiple identical calls at the same time
	{
		if(!reportActions.Contains(reportAction))
		{
			reportActions.Add(reportAction);
			SceneBasedReport();
		}
	}
	
	/// <summary>
	/// The delegates must exist before the Add…ReportAction calls below, or those calls would queue
	/// null.
	/// </summary>
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), this.GetService(ref statisticsProfile, null, false, true), this.GetService(ref characterProfile, null, false, true), this.GetService(ref playerProfile, null, false, true));

		AddStatisticEventReports();

		SceneManager.activeSceneChanged += SceneManager_activeSceneChanged;

		// Queues every counter category once, so progress that existed at load is reported without
		// waiting for a change event.
		AddJumpReportAction();
		AddJelliesReportAction();
		AddPlayerLevelReachedReportAction();
		AddTrophiesReportAction();
		AddSecretRoomEnteredReportAction();
		AddDiedReportAction();
		AddAirTimeReportAction();
		CheckCharacterLevels();
	}

	private void AddStatisticEventReports()
	{
		// Example: 500 jumps gives 0.5 here (50%), 0.05 for Jumps2 and 0.02 for Jumps3.
		JumpAction = () => Report(Jumps1, statisticsProfile.jumps/(float)Jumps1Threshold); //to make 100% -> 1000 jumps
		JumpAction += () => Report(Jumps2, statisticsProfile.jumps/(float)Jumps2Threshold);
		JumpAction += () => Report(Jumps3, statisticsProfile.jumps/(float)Jumps3Threshold);

		PlayerLevelReached = () => Report(PlayerLevel1, playerProfile.PlayerLevel/(float)PlayerLevel1Threshold);
		PlayerLevelReached += () => Report(PlayerLevel2, playerProfile.PlayerLevel/(float)PlayerLevel2Threshold);
		PlayerLevelReached += () => Report(PlayerLevel3, playerProfile.PlayerLevel/(float)PlayerLevel3Threshold);

		LevelJelliesGatheredAction = () => Report(Jellies1, statisticsProfile.levelJellies/(float)Jellies1Threshold);
		LevelJelliesGatheredAction += () => Report(Jellies2, statisticsProfile.levelJellies/(float)Jellies2Threshold);
		LevelJelliesGatheredAction += () => Report(Jellies3, statisticsProfile.levelJellies/(float)Jellies3Threshold);
		
		TrophiesGatheredAction = () => Report(Trophies200, statisticsProfile.trophies/(float)Trophies200Threshold);
		TrophiesGatheredAction += () => Report(STrophies70, statisticsProfile.specialTrophies/(float)STrophies70Threshold);

		SecretRoomEnteredAction = () => Report(Secrets20, statisticsProfile.enteredSecretRooms/(float)Secrets20Threshold);

		DiedAction = () => Report(Deaths500, statisticsProfile.characterDeaths/(float)Deaths500Threshold);

		AirTimeAction = () => Report(AirTime4h, statisticsProfile.airTime/(float)AirTime4hThreshold);

		// No fraction is passed, so Report's default of 1 sends 100%.
		ThreeCharHatchedAction = () => Report(ThreeCharsHatched);

		// These are static events, so they outlive this instance unless OnDestroyEx removes the
		// handlers.
		StatisticsProfile.JumpsChanged += AddJumpReportAction;
		PlayerProfile.OnPlayerLevelChanged += AddPlayerLevelReachedReportAction; //dirty hack
		StatisticsProfile.TrophiesChanged += AddTrophiesReportAction;
		StatisticsProfile.SecretRoomEnteredChanged += AddSecretRoomEnteredReportAction;
		StatisticsProfile.TimesDiedChanged += AddDiedReportAction;
		StatisticsProfile.AirTimeChanged += AddAirTimeReportAction;
		StatisticsProfile.JelliesChanged += AddJelliesReportAction;
		CharacterProfile.OnCharacterStateChanged += CheckCharacterLevels;
	}

	/// <summary>
	/// Runs at startup and on every character state change, and queues only once three or more
	/// characters are hatched.
	/// </summary>
	void CheckCharacterLevels()
	{
		if(characterProfile.GetCountOfCharactersInState(SerializedCharacter.CharacterState.HATCHED) >= 3)
		{
			// The wrapper is queued, not ThreeCharHatchedAction itself. The wrapper queues that
			// action when the list is flushed.
			AddReportAction(AddThreeCharactersHatchedAction);
		}
	}

	//required to indirection call through the scene reporter
	private void AddThreeCharactersHatchedAction()
	{
		AddReportAction(ThreeCharHatchedAction);
	}

	private void AddJumpReportAction()
	{
		AddReportAction(JumpAction);
	}

	private void AddPlayerLevelReachedReportAction()
	{
		AddReportAction(PlayerLevelReached);
	}

	private void AddTrophiesReportAction()
	{
		AddReportAction(TrophiesGatheredAction);
	}

	private void AddSecretRoomEnteredReportAction()
	{
		AddReportAction(SecretRoomEnteredAction);
	}

	private void AddDiedReportAction()
	{
		AddReportAction(DiedAction);
	}

	private void AddAirTimeReportAction()
	{
		AddReportAction(AirTimeAction);
	}

	private void AddJelliesReportAction()
	{
		AddReportAction(LevelJelliesGatheredAction);
	}

	/// <summary>
	/// Every static and scene subscription is removed, so a destroyed manager receives no more
	/// events.
	/// </summary>
	protected override void OnDestroyEx()
	{
		base.OnDestroyEx();

		StatisticsProfile.JumpsChanged -= AddJumpReportAction;
		PlayerProfile.OnPlayerLevelChanged -= AddPlayerLevelReachedReportAction;
		StatisticsProfile.TrophiesChanged -= AddTrophiesReportAction;
		StatisticsProfile.SecretRoomEnteredChanged -= AddSecretRoomEnteredReportAction;
		StatisticsProfile.TimesDiedChanged -= AddDiedReportAction;
		StatisticsProfile.AirTimeChanged -= AddAirTimeReportAction;
		StatisticsProfile.JelliesChanged -= AddJelliesReportAction;
		CharacterProfile.OnCharacterStateChanged -= CheckCharacterLevels;
		SceneManager.activeSceneChanged -= SceneManager_activeSceneChanged;
	}

	/// <summary>
	/// In any other scene the queued actions stay pending until activeSceneChanged brings the game
	/// into "MainMenu".
	/// </summary>
	void SceneBasedReport()
	{
		if (SceneManager.GetActiveScene ().name.Equals ("MainMenu"))
		{
			ReportAchievementsNow ();
		}
	}

	void SceneManager_activeSceneChanged (Scene oldScene, Scene newScene)
	{
		SceneBasedReport ();
	}

	/// <summary>
	/// Com with Google Play Services
	/// </summary>
	public void ReportAchievementsNow()
	{
		// Count is read on every pass, so actions queued while invoking (as the hatch wrapper
		// does) also run before Clear.
		for(int i=0; i < reportActions.Count; i++)
		{
			reportActions[i].Invoke();
		}
		reportActions.Clear();
	}
	
	/// <summary>
	/// Converts the fraction to a percent clamped to 0–100. For example, 30,000 jumps against
	/// 25,000 gives 1.2, which becomes 120 and is clamped to 100.
	/// </summary>
	private void Report(string id, float percent = 1f)
	{
		GamersNetwork.ReportAchievement(id, Mathf.Clamp(percent * 100, 0, 100));
	}
}
