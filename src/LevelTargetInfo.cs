/*
 * Represents one playable level as a map target. Its definition (lums, energy costs, trophies,
 * rewards, serialized level data) is kept in fields, while per-player progress such as deaths,
 * starts, best times, trophies, rewards, secret rooms and hints is read and written through
 * TargetProfile.instance. Mutating methods call SetChanged so that dependent targets and listeners
 * are notified. OnLevelReset runs at each start and snapshots which trophies are already held.
 * SetDone then uses that snapshot to award Special or Normal trophies, update best times and raise
 * events before base.SetDone records completion. LoadFullLevelData reads and deserializes the
 * level file through LevelStorage on demand.
 */
using UnityEngine;
using System.IO;
using System;
using CsvHelper;
using System.Linq;
using TordeRel;
using System.Collections.Generic;
using GundalfProtoBuf;
using MathExt;

public class LevelTargetInfo : TargetInfo {

	private const string mainPathTargetPackageName = "Core";

	public bool isOnMainPath
	{
		get { return this.packageInfo.name == mainPathTargetPackageName; }
	}

	/// <summary>
	/// The value lives in the profile. The private setter also calls SetChanged, so the ++ in
	/// OnCharacterDies notifies dependents.
	/// </summary>
	public int numberOfDeaths
	{
		get { return TargetProfile.instance.GetNumberOfDeaths(this); }
		private set {
			TargetProfile.instance.SetNumberOfDeaths(this, value);
			this.SetChanged();
		}
	}

	public int numberOfLevelStarts 
	{
		get { return TargetProfile.instance.GetNumberOfLevelStarts(this); }
		private set {
			TargetProfile.instance.SetNumberOfLevelStarts(this, value);
			this.SetChanged();
		}
	}

	[NonSerialized] public int lums;

	[NonSerialized] public int[] energyCosts;
	/// <summary>
	/// Sums energyCosts from index idOffset onward, subtracts 1 once the level is done, and floors
	/// the result at 1. For costs {3,2,4}, idOffset 1 and a done level, the result is 2+4−1 = 5. An
	/// idOffset past the end gives a sum of 0, which becomes 1. A null energyCosts returns 0.
	/// </summary>
	public int GetFullEnergyCostsToStart(int idOffset = 0)
	{
		if (energyCosts == null) {
			return 0;
		}
		return Mathf.Max(1, energyCosts.ToList().Skip(idOffset).Sum() - (IsTargetDone() ? 1 : 0));
	}

	/// <summary>
	/// Trophy id n sits at index n−1 (see GetTrophyBinding). WasSpecialTrophyUnlockedOnLevelstart
	/// requires exactly four entries.
	/// </summary>
	[NonSerialized] public ATrophy[] trophies;

	/// <summary>
	/// Keyed by internal reward id, which is the key the profile stores collection state under.
	/// </summary>
	[NonSerialized] public System.Collections.Generic.Dictionary<int, Reward> rewards;

	[NonSerialized] public int index;
	public SerializedLevelData sLevelData;

	/// <summary>
	/// availableHints holds the registered ids that were allowed as hints and are not unlocked yet.
	/// UnlockLevelSecretHint draws from it.
	/// </summary>
	[NonSerialized]
	private List<string> registeredHints = new List<string>();
	[NonSerialized]
	private List<string> availableHints = new List<string>();


	public enum BestTimeType {
		Normal,
		SpecialTrophy
	}

	/// <summary>
	/// NewTrophiesUnlocked is raised on every SetDone of a level with trophies, even when the list
	/// is empty.
	/// </summary>
	public event Action<LevelTargetInfo> FirstTimeDone;
	public event Action<List<ATrophy>> NewTrophiesUnlocked;
	public event Action FirstTimeLevelSecretRoomEntered;
	public event Action<EnergyBarrier> ResetFromCheckpoint;


	public LevelTargetInfo(PackageInfo packageInfo, int index, string name, TargetInfo[] preLevels, string pathName, float pathPositionBias, int lums, int[] energyCosts, ATrophy[] trophies, Dictionary<int, Reward> rewards)
		: base(packageInfo, name, preLevels, pathName, pathPositionBias) {

		this.index = index;
		this.lums = lums;
		this.energyCosts = energyCosts;
		this.trophies = trophies;
		this.rewards = rewards;
	}

	public override int GetCollectedTrophiesCount(ATrophy.TrophyClass trophyClass)
	{
		return TargetProfile.instance.CollectedTrophyCountInLevel(this, trophyClass);
	}

	/// <summary>
	/// The definition check runs first, so an undefined id yields false instead of passing null to
	/// the profile.
	/// </summary>
	public bool IsLevelTrophyCollected(int trophyId) {
		return this.IsLevelTrophyDefined(trophyId) && TargetProfile.instance.IsTrophyCollected(this, this.trophies.FirstOrDefault(x => x.Id == trophyId));
	}

	public bool IsLevelTrophyDefined(int trophyId)
	{
		return this.trophies != null && this.trophies.Length >= trophyId && this.trophies.FirstOrDefault(x => x.Id == trophyId) != null;
	}

	private bool SpecialTrophyRequirementsMet()
	{
		return StatisticsProfile.instance.specialTrophyUnlocked;
	}

	public bool IsSpecialTrophyUnlocked()
	{
		return SpecialTrophyRequirementsMet() && TargetProfile.instance.IsSpecialTrophyUnlocked(this);
	}

	/// <summary>
	/// True only if the special trophy is unlocked globally, there are exactly four trophy slots,
	/// and each of the first three was flagged as collected by the last OnLevelReset.
	/// </summary>
	public bool WasSpecialTrophyUnlockedOnLevelstart()
	{
		if (!SpecialTrophyRequirementsMet())
		{
			return false;
		}
		if (trophies == null || trophies.Length != 3 + 1)
		{
			return false;
		}
		for (int i = 0; i < 3; ++i)
		{
			if (trophies[i] == null || !trophies[i].alreadyGatheredOnLevelstart)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Ids are 1-based: id 1 returns trophies[0], and an id above the array length returns null.
	/// </summary>
	public ATrophy GetTrophyBinding(int trophyId) {

		if (this.trophies == null || trophyId > this.trophies.Length) {
			return null;
		}

		return this.trophies[trophyId - 1];
	}
		

	/// <summary>
	/// For an unrecognized type this returns -1. CheckBestTime and CheckSpecialBestTime treat -1 as
	/// "no time recorded".
	/// </summary>
	public long GetBestTime(BestTimeType type)
	{
		switch (type)
		{
			case BestTimeType.Normal:
				return TargetProfile.instance.GetBestTime(this);
			case BestTimeType.SpecialTrophy:
				return TargetProfile.instance.GetSpecialBestTime(this);
			default:
				return -1;
		}
	}

	public void SetBestTime(BestTimeType type, long time)
	{
		switch (type)
		{
			case BestTimeType.Normal:
				TargetProfile.instance.SetBestTime(this, time);
				break;
			case BestTimeType.SpecialTrophy:
				TargetProfile.instance.SetSpecialBestTime(this, time);
				break;
		}
	}

	private void SetCheckpointTimes(Dictionary<int, long> barrierTimes)
	{
		TargetProfile.instance.SetCheckpointBestTimes(this, barrierTimes);
	}

	public long GetCheckpointBestTime(int id)
	{
		return TargetProfile.instance.GetCheckpointBestTime(this, id);
	}

	public bool DoesCheckpointHaveBestTime(int id)
	{
		return TargetProfile.instance.DoesCheckpointHaveBestTime(this, id);
	}

	/// <summary>
	/// Registering an id twice adds it twice, and UnRegisterSecret removes one occurrence. A
	/// disallowed or already-unlocked hint is registered but not offered.
	/// </summary>
	public void RegisterSecret(string hintID, bool hintAllowed)
	{
		registeredHints.Add(hintID);
		if (hintAllowed && !IsLevelSecretHintUnlocked(hintID))
		{
			availableHints.Add(hintID);
		}
		SetChanged();
	}

	public void UnRegisterSecret(string hintID)
	{
		registeredHints.Remove(hintID);
		availableHints.Remove(hintID);
		SetChanged();
	}

	public bool IsLevelSecretRoomUnlocked(string secretID)
	{
		return TargetProfile.instance.IsLevelSecretRoomUnlocked(this, secretID);
	}

	/// <summary>
	/// The event is raised before the profile is written, and only if the room was not unlocked
	/// yet.
	/// </summary>
	public void UnlockLevelSecretRoom(string secretID)
	{
		if (!IsLevelSecretRoomUnlocked(secretID) && FirstTimeLevelSecretRoomEntered != null)
		{
			FirstTimeLevelSecretRoomEntered();
		}
		TargetProfile.instance.SetLevelSecretRoomUnlocked(this, secretID);
		SetChanged();
	}

	public void LockLevelSecretRoom(string secretID)
	{
		TargetProfile.instance.SetLevelSecretRoomLocked(this, secretID);
		SetChanged();
	}

	public List<string> GetUnlockedLevelSecretRooms()
	{
		return TargetProfile.instance.GetUnlockedLevelSecretRooms(this);
	}

	public bool SecretHintsAvailable()
	{
		return availableHints.Count != 0;
	}

	public bool IsLevelSecretHintUnlocked(string hintID)
	{
		return TargetProfile.instance.IsLevelSecretHintUnlocked(this, hintID);
	}

	/// <summary>
	/// With no id, picks a random availableHints entry (the int overload of Random.Range excludes
	/// Count) or returns if none are left. An explicit id is unlocked even if it was never
	/// registered.
	/// </summary>
	public void UnlockLevelSecretHint(string hintID = "")
	{
		if (string.IsNullOrEmpty(hintID))
		{
			if (availableHints.Count == 0)
			{
				return;
			}
			hintID = availableHints[UnityEngine.Random.Range(0, availableHints.Count)];
			
		}
		UnityEngine.Debug.Log("unlocked hint: " + hintID);
		TargetProfile.instance.SetLevelSecretHintUnlocked(this, hintID);
		availableHints.Remove(hintID);
		SetChanged();
	}

	/// <summary>
	/// Puts the id back into availableHints whether or not it was registered or already listed.
	/// </summary>
	public void LockLevelSecretHint(string hintID)
	{
		TargetProfile.instance.SetLevelSecretHintLocked(this, hintID);
		if (availableHints != null)
		{
			availableHints.Add(hintID);
		}
		SetChanged();
	}

	public List<string> GetUnlockedLevelSecretHints()
	{
		return TargetProfile.instance.GetUnlockedLevelSecretHints(this);
	}

	/// <summary>
	/// Returns 0 when energyCosts is null or id is past its end. For example, costs {3,2} with id 2
	/// give 0.
	/// </summary>
	public int GetEnergyBarrierCosts(int id)
	{
		if (!IsEnergyBarrierCostDefined(id))
		{
			return 0;
		}
		return energyCosts[id];
	}

	public bool IsEnergyBarrierCostDefined(int id)
	{
		return energyCosts != null && id < energyCosts.Length;
	}

	/// <summary>
	/// The reward's key is found by matching the dictionary value with ==. With no match,
	/// FirstOrDefault yields a default pair whose key is 0.
	/// </summary>
	public void CollectLevelReward(Reward reward)
	{
		if (IsRewardCollected(reward))
		{
			return;
		}

		int id = rewards.FirstOrDefault(x => x.Value == reward).Key;

		TargetProfile.instance.SetRewardCollected(this, id);

		SetChanged();
	}

	public bool IsRewardCollected(Reward reward)
	{
		if (reward == null || rewards.Count == 0) 
		{
			return false;
		}

		int id = rewards.FirstOrDefault(x => x.Value == reward).Key;

		return TargetProfile.instance.IsLevelRewardCollected(this, id);
	}

	/// <summary>
	/// Logs an error and returns null for an id that is not in rewards.
	/// </summary>
	public Reward GetRewardBinding(int internalRewardID)
	{
		
		Reward reward;
		this.rewards.TryGetValue(internalRewardID, out reward);

		if(reward == null)
		{
			Debug.LogError("Reward with id " + internalRewardID + " is not defined for Level!");
			return null;
		}

		return reward;
	}

	public int GetRewardCount() {
		if (this.rewards != null) {
			return this.rewards.Count;
		}

		return 0;
	}

	public int GetUngatheredRewardCount() {
		if (this.rewards != null) {
			return this.rewards.Count(x => !IsRewardCollected(x.Value));
		}

		return 0;
	}

	/// <summary>
	/// Together with GetUngatheredRewardCount this adds up to GetRewardCount, because both use
	/// IsRewardCollected on the same entries.
	/// </summary>
	public int GetGatheredRewardCount() {
		if (this.rewards != null) {
			return this.rewards.Count(x => IsRewardCollected(x.Value));
		}

		return 0;
	}

	public override TargetInfo.TargetType GetTargetType()
	{
		return TargetInfo.TargetType.LEVEL;
	}

	/// <summary>
	/// Order matters. Trophies are awarded from the OnLevelReset snapshot, then best times are
	/// updated. FirstTimeDone is checked through IsTargetDone before base.SetDone calls
	/// SetTargetDone.
	/// </summary>
	public override void SetDone() {

		if (this.trophies != null) {
			
			// Only trophies of the class being played count: Special when all three regulars were
			// already held at level start, otherwise Normal. Trophies already collected or whose
			// goal is not reached are skipped.
			List<ATrophy> newTrophies = this.trophies.ToList().FindAll (x => 
				x != null && x.getTrophyClass() == (this.WasSpecialTrophyUnlockedOnLevelstart() ? ATrophy.TrophyClass.Special : ATrophy.TrophyClass.Normal) && 
				!TargetProfile.instance.IsTrophyCollected (this, x) && 
				x.GetTrophyGoalReached (-1)
			);
			
			for (int i = 0; i < newTrophies.Count; i++) {
				TargetProfile.instance.SetTrophyCollected(this, newTrophies[i]);
				// A trophy of any class but Normal grants the "KEY_3" reward; a Normal one grants "KEY_1".
				Reward reward = new Reward(newTrophies [i].getTrophyClass () != ATrophy.TrophyClass.Normal ? "KEY_3" : "KEY_1");
				reward.Collect (RewardManager.RewardContainerType.MapTreasure, GameTracker.ResourceLocation.FirstTimeLevelTrophy);
			}

			// Any newly collected trophy flags the mini-game screen for the next main-menu load.
			if (newTrophies.Count > 0) {
				MiniGameManager.instance.showMinigameScreenOnNextMainMenuSceneLoad = true;
			}

			if (NewTrophiesUnlocked != null) {
				NewTrophiesUnlocked (newTrophies);
			}
		}

		CheckSpecialBestTime();
		CheckBestTime();

		if (!IsTargetDone() && FirstTimeDone != null)
		{
			FirstTimeDone(this);
		}

		// Sets the global special-trophy flag once. This happens only after the highest succeeded
		// level reaches the configured threshold and the profile reports this level's special
		// trophy unlocked.
		if (!StatisticsProfile.instance.specialTrophyUnlocked && StatisticsProfile.instance.highestSucceededLevel >= Configuration.instance.specialTrophyUnlockLevelThreshold && TargetProfile.instance.IsSpecialTrophyUnlocked(this)) {
			StatisticsProfile.instance.specialTrophyUnlocked = true;
		}

		base.SetDone();
	}


	/// <summary>
	/// Runs only when the special trophy was in play at level start, and records a time only if the
	/// Special trophy's goal was reached.
	/// </summary>
	private void CheckSpecialBestTime()
	{
		if (!WasSpecialTrophyUnlockedOnLevelstart()) {
			return;
		}

		if (trophies.First(x => x.getTrophyClass() == ATrophy.TrophyClass.Special).GetTrophyGoalReached(-1))
		{
			// Integer division truncates the round time to a multiple of 10 ms, so 12347 becomes
			// 12340.
			long time = LevelAnalytic.timeAnalyticBinding.Data.TimeThisRoundMS / 10 * 10;
			if (time < GetBestTime(BestTimeType.SpecialTrophy) || GetBestTime(BestTimeType.SpecialTrophy) == -1)
			{
				SetBestTime(BestTimeType.SpecialTrophy, time);
			}
		}
	}

	/// <summary>
	/// A new normal best also replaces the stored checkpoint times, so those times come from the
	/// same run.
	/// </summary>
	private void CheckBestTime()
	{
		long time = LevelAnalytic.timeAnalyticBinding.Data.TimeThisRoundMS / 10 * 10;
		long bestTime = GetBestTime(BestTimeType.Normal);
		if (time < bestTime || bestTime == -1)
		{
			SetBestTime(BestTimeType.Normal, time);
			SetCheckpointTimes(LevelAnalytic.CheckpointTimes);
		}
	}

	/// <summary>
	/// Must run at each level start, before SetDone. The alreadyGatheredOnLevelstart flags it sets
	/// feed WasSpecialTrophyUnlockedOnLevelstart.
	/// </summary>
	public void OnLevelReset()
	{
		numberOfLevelStarts++;

		if(trophies != null)
		{
			trophies.ToList().FindAll (x => x != null).ForEach (x => {
				x.alreadyGatheredOnLevelstart = TargetProfile.instance.IsTrophyCollected (this, x);
			});
		}
	}

	public void OnCharacterDies()
	{
		numberOfDeaths++;
	}

	/// <summary>
	/// Passes LevelCheckpointHandler's last respawnable checkpoint to listeners.
	/// </summary>
	public void OnLevelResetFromCheckpoint()
	{
		if (ResetFromCheckpoint != null)
		{
			ResetFromCheckpoint(LevelCheckpointHandler.lastTriggeredRespawnableCheckpoint);
		}
	}

	/// <summary>
	/// OnDone runs only after successful deserialization into sLevelData. Read and deserialization
	/// failures are only logged, and OnDone is not called.
	/// </summary>
	private void LoadLevelData(Action OnDone = null)
	{
		LevelStorage.instance.Read(name, bytes => {
			if (!LevelDataSerializer.Deserialize(bytes, out sLevelData))
			{
				Debug.LogError("Deserializing level data failed!");
				return;
			}
			if (OnDone != null) {
				OnDone();
			}
		}, () => Debug.Log("Error loading File " + name));
	}


	/// <summary>
	/// Skips loading when sLevelData is already set, unless forceReload is true. In that case
	/// OnDone is called synchronously.
	/// </summary>
	public void LoadFullLevelData(bool forceReload = false, Action OnDone = null)
	{
		if (sLevelData == null || forceReload) {
			Debug.Log("Loading full level data of level: " + name);
			LoadLevelData(OnDone);
		} else {
			Debug.Log("Full leveldata already loaded for level " + name);
			if (OnDone != null) { OnDone(); }
		}
	}
}
