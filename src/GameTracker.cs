/*
 * Turns game activity into named analytics events with string properties and hands them to
 * Tracker.Tracker, keeping a few counters in StatisticsProfile on the way. AwakeEx resolves the
 * services, subscribes to purchases and scene changes, waits until the Tracker singleton reports
 * it is initialized, then sends the app info and, on the first launch only, a first-launch event.
 * Scene changes rebind the LayerManager subscription, whose window changes drive the premium shop
 * entry events. Other game code calls the public Track methods directly. Several of those methods
 * send an extra "1st" or "First" event when a StatisticsProfile counter reads exactly 1, so the
 * counter must already count the current action when they run.
 */
using TordeRel;
using InAppStore = TordeRel.InAppStore;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using static ATrophy;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameTracker : InitializationBehaviour
{
	/// <summary>
	/// The names of these values are sent as strings by TrackResourceReceived and
	/// TrackResourceSpent, so renaming a member changes the reported value.
	/// </summary>
	public enum ResourceType
	{
		Premium,
		Energy,
		Keys
	}

	/// <summary>
	/// Each member's name becomes the location string of a resource event, for example
	/// ResourceLocation.LevelUp is reported as "LevelUp".
	/// </summary>
	public enum ResourceLocation
	{
		NotApplicable,
		CheatGuiSource,
		CheatGuiSink,
		InitialPremium,
		InitialEnergy,
		PremiumShop,
		EnergyShop,
		EnergyShopMaxEnergyBoost,
		RewardedVideo,
		TimedEnergyRefill,
		LevelStart,
		CheckpointUse,
		PuzzleHint,
		InLevelHint,
		FirstTimeLevelTrophy,
		FriendInviteReward,
		InLevelPickupReward,
		TreasureReward,
		MinigameReward,
		RewardTarget,
		KeysStore,
		LevelUp
	}

	/// <summary>
	/// Sent through ToString as the "PremiumSink" property of UsePremium1st, so the member names
	/// are the reported values.
	/// </summary>
	public enum PremiumSink
	{
		Energy,
		Checkpoints,
		PuzzleHints,
		InLevelHints,
		Keys
	}

	/// <summary>
	/// Reported by name as "MinigameEnteredFromWhere" in VideoForKeys.
	/// </summary>
	public enum MinigameEnterMethod {
		Automated,
		Button
	}

	/// <summary>
	/// These constants are property keys shared by many events; changing one renames that property
	/// in every event that uses it.
	/// </summary>
	private const string highestSucceededLevelParameterName = "HighestSucceededLevel";

	private const string currentLevelParameterName = "CurrentLevel";

	private const string energyShopEnteredFromWhereParameterName = "EnergyShopEnteredFromWhere";

	private const string premiumShopEnteredFromWhereParameterName = "ShopEnteredFromWhere";

	/// <summary>
	/// Lets TrackGeneralInfos send AppInfo while running in the Unity editor; outside the editor
	/// the event is sent regardless.
	/// </summary>
	[SerializeField]
	private bool TrackInEditor;

	private Configuration configuration;

	private StatisticsProfile statisticsProfile;

	private Purchaser purchaser;

	private SelectedLevelBinding selectedLevelBinding;

	private SceneState sceneState;

	private LayerManager layerManager;

	/// <summary>
	/// Persisted flag; once TrackFirstLaunchInfo sets it, later launches start with isFirstStart
	/// false.
	/// </summary>
	private TordeRel.PlayerPreferences.Bool appAlreadyStarted;

	private TordeRel.PlayerPreferences.String firstLaunchCalendarWeek;

	/// <summary>
	/// Reused by TrackLevelFirstSuccess to build per-character keys; it is cleared before each key.
	/// </summary>
	private StringBuilder stringBuilder = new StringBuilder(20);

	/// <summary>
	/// Starts true and is only overwritten in AwakeEx after all services resolve, so
	/// TrackInitialPremium or TrackInitialEnergy called before that point still report.
	/// </summary>
	private bool isFirstStart = true;

	/// <summary>
	/// Trophy classes counted for TotalNumberOfTrophies in the level first-success event.
	/// </summary>
	private static readonly TrophyClass[] trophyClasses = new TrophyClass[]
	{
		TrophyClass.Normal,
		TrophyClass.Special
	};

	/// <summary>
	/// Only this class is counted for the trophy total in the BuyPremium events.
	/// </summary>
	private static readonly TrophyClass[] specialTrophyClasses = new TrophyClass[]
	{
		TrophyClass.Special
	};

	/// <summary>
	/// Set by other code before TrackVideoForKeys runs; within this class it is read only there.
	/// </summary>
	[NonSerialized]
	public MinigameEnterMethod minigameEnterMethod;

	/// <summary>
	/// Inclusive ranges scanned in order by FindBucket; they run from 0 to int.MaxValue, so any
	/// non-negative death count has a bucket, e.g. 4 deaths maps to "3-5".
	/// </summary>
	private static readonly Bucket[] numberOfDeathsBuckets = new Bucket[]
	{
		new Bucket(0, 0, "0"),
		new Bucket(1, 2, "1-2"),
		new Bucket(3, 5, "3-5"),
		new Bucket(6, 8, "6-8"),
		new Bucket(9, 20, "9-20"),
		new Bucket(21, int.MaxValue, "21+")
	};

	/// <summary>
	/// Ranges start at 1, so FindBucket finds a bucket for any start count of one or more; 10
	/// starts maps to "10-21".
	/// </summary>
	private static readonly Bucket[] numberOfLevelStartsBuckets = new Bucket[]
	{
		new Bucket(1, 1, "1"),
		new Bucket(2, 3, "2-3"),
		new Bucket(4, 6, "4-6"),
		new Bucket(7, 9, "7-9"),
		new Bucket(10, 21, "10-21"),
		new Bucket(22, int.MaxValue, "22+")
	};

	protected bool IsTracking {
		get {
			return true;
		}
	}

	/// <summary>
	/// Highest succeeded level from the statistics profile, as decimal text.
	/// </summary>
	private string highestSucceededLevelParameterValue {
		get {
			return statisticsProfile.highestSucceededLevel.ToString();
		}
	}

	/// <summary>
	/// Index of the level currently selected in SelectedLevelBinding, as text.
	/// </summary>
	private string currentLevelParameterValue {
		get {
			return selectedLevelBinding.Data.index.ToString();
		}
	}

	private string versionParameterValue {
		get {
			return configuration.version;
		}
	}

	/// <summary>
	/// Reports "Map" when the active scene is MainMenu and otherwise the current level index, e.g.
	/// "12" while level 12 is loaded.
	/// </summary>
	private string energyShopEnteredFromWhereParameterValue {
		get {
			bool inMap = SceneManager.GetActiveScene().name == "MainMenu";

			return inMap ? "Map" : currentLevelParameterValue;
		}
	}

	/// <summary>
	/// In MainMenu the open EnergyShop window takes priority over the screen layer; otherwise the
	/// screen state is mapped to a label, with an empty state counted as "Map" and any unknown
	/// screen as "Undefined". Outside MainMenu the current level index is returned.
	/// </summary>
	private string premiumShopEnteredFromWhereParameterValue {
		get {
			bool inMap = SceneManager.GetActiveScene().name == "MainMenu";

			if (inMap) {
				string topLayerState = layerManager.TopOfStack("Windows");

				if (topLayerState == "EnergyShop") {
					return "EnergyShop";
				}

				string currentScreen = layerManager.GetLayerState("Screens");

				if (currentScreen == "Puzzle") {
					return "PuzzleScreen";
				}

				if (currentScreen == "Character") {
					return "CharacterScreen";
				}

				if (string.IsNullOrEmpty(currentScreen) || currentScreen == "Map") {
					return "Map";
				}

				return "Undefined";
			}
			else {
				return currentLevelParameterValue;
			}
		}
	}

	/// <summary>
	/// The preference objects are created before the wait so they exist as soon as the coroutine
	/// starts. WaitAll resolves the services that the event properties read. After that, null is
	/// yielded each frame until the Tracker singleton is initialized, so AppInfo and FirstAppLaunch
	/// are not sent before it is ready. The first launch is reported with the campaign name
	/// "unknown".
	/// </summary>
	protected override IEnumerable AwakeEx() {
		this.appAlreadyStarted = new PlayerPreferences.Bool("AppAlreadyStarted", false);
		this.firstLaunchCalendarWeek = new PlayerPreferences.String("FirstLaunchCalendarWeek", string.Empty);
		yield return WaitAll(base.AwakeEx(), GetService(ref this.configuration), GetService(ref this.statisticsProfile), GetService(ref this.purchaser), GetService(ref this.selectedLevelBinding), GetService(ref this.sceneState));
		// Read here, before TrackFirstLaunchInfo sets the preference to true, so this run still
		// counts as the first start.
		this.isFirstStart = !this.appAlreadyStarted.value;
		this.purchaser.IAPPackagePurchased += this.TrackIapPackagePurchased;
		this.sceneState.StateChanged += this.OnSceneStateChanged;

		// Binds to the current LayerManager once at start; later scene state changes rebind
		// through OnSceneStateChanged.
		this.UpdateLayerManager();

		// On Android, log messages with this text are passed to LogHook's exclude filter.
		if (Application.platform == RuntimePlatform.Android) {
			LogHook.AddExcludeFilter("An invalid object handle was used.", true);
		}

		while (!SingletonMonoBehaviour<Tracker.Tracker>.Instance.isInitialized) {
			yield return null;
		}

		this.TrackGeneralInfos();

		if (this.isFirstStart) {
			this.TrackFirstLaunchInfo("unknown");
		}
	}

	/// <summary>
	/// Both fields are assigned only after the wait in AwakeEx, so they can still be null if the
	/// object is destroyed early; the checks cover that.
	/// </summary>
	protected override void OnDestroyEx() {
		if (this.purchaser != null) {
			this.purchaser.IAPPackagePurchased -= this.TrackIapPackagePurchased;
		}

		if (this.sceneState != null) {
			this.sceneState.StateChanged -= this.OnSceneStateChanged;
		}

		base.OnDestroyEx();
	}

	/// <summary>
	/// Each scene state change looks the LayerManager service up again so the shop tracking follows
	/// the scene's current instance.
	/// </summary>
	private void OnSceneStateChanged(SceneState.State state) {
		this.UpdateLayerManager();
	}

	/// <summary>
	/// Unsubscribes from the previous instance before resolving again, so a handler is never left
	/// on an old LayerManager or added twice to the same one. If no service is found, layerManager
	/// stays null and no handler is attached.
	/// </summary>
	private void UpdateLayerManager() {
		if (this.layerManager != null) {
			this.layerManager.LayerChanged -= this.OnLayerChanged;
		}

		this.layerManager = this.GetService<LayerManager>();

		if (this.layerManager != null) {
			this.layerManager.LayerChanged += this.OnLayerChanged;
		}
	}

	/// <summary>
	/// Counts an entry only when the CoinsShop window opens from somewhere other than the purchase
	/// progress, error or success windows, so returning to the shop after a purchase is not counted
	/// again. The counter is incremented before TrackPremiumShopEntered so its check for 1 detects
	/// the first entry.
	/// </summary>
	private void OnLayerChanged(string layer, string oldState, string newState) {
		if (layer == "Windows" && newState == "CoinsShop") {
			if (oldState != "PurchaseInProgressWindow" && oldState != "PurchaseErrorWindow" && oldState != "PurchaseSuccessWindow") {
				this.statisticsProfile.totalTimesPremiumShopEntered++;
				this.TrackPremiumShopEntered();
			}
		}
	}

	/// <summary>
	/// Returns the first bucket in array order whose inclusive range holds the value, or null when
	/// none does.
	/// </summary>
	private Bucket FindBucket(Bucket[] buckets, int value) {
		for (int i = 0; i < buckets.Length; ++i) {
			Bucket bucket = buckets[i];

			if (bucket.Contains(value)) {
				return bucket;
			}
		}

		return null;
	}

	/// <summary>
	/// Reported only on the first start; on later launches the call does nothing.
	/// </summary>
	public void TrackInitialPremium(int amount) {
		if (this.isFirstStart) {
			this.TrackResourceReceived(ResourceType.Premium, amount, ResourceLocation.InitialPremium);
		}
	}

	public void TrackInitialEnergy(int amount) {
		if (this.isFirstStart) {
			this.TrackResourceReceived(ResourceType.Energy, amount, ResourceLocation.InitialEnergy);
		}
	}

	/// <summary>
	/// Marks the app as started and stores the calendar week string from CalendarWeek in
	/// preferences, then sends FirstAppLaunch with the version, that week and the campaign name.
	/// </summary>
	private void TrackFirstLaunchInfo(string campaignName) {
		this.appAlreadyStarted.value = true;

		Dictionary<string, string> eventProperties = new Dictionary<string, string>();
		eventProperties.Add("Version", this.versionParameterValue);

		var calendarWeek = CalendarWeek.GetCalendarWeekString();

		this.firstLaunchCalendarWeek.value = calendarWeek;
		Debug.Log("CalendarWeekString: " + calendarWeek);
		eventProperties.Add("CalendarWeek", calendarWeek);
		eventProperties.Add("CampaignName", campaignName);

		Tracker.Tracker.TrackEvent("FirstAppLaunch", eventProperties);
	}

	/// <summary>
	/// Version and TrackerVersion both carry configuration.version.
	/// </summary>
	private void TrackGeneralInfos() {
		if (!Application.isEditor || this.TrackInEditor) {
			Dictionary<string, string> eventProperties = new Dictionary<string, string>();
			eventProperties.Add("Version", this.versionParameterValue);
			eventProperties.Add("TrackerVersion", this.versionParameterValue);
			eventProperties.Add("SystemLanguage", Application.systemLanguage.ToString());
			eventProperties.Add("PackageInstaller", AndroidHelper.GetPackageInstaller());

			Tracker.Tracker.TrackEvent("AppInfo", eventProperties);
		}
	}

	/// <summary>
	/// Restored purchases are ignored so they are not reported as new revenue. For coin packages
	/// the per-package purchase count is raised first, even when no revenue is tracked, so
	/// TrackBuyPremium can detect the first purchase with a check for 1. In every handled case the
	/// events are sent only when revenue is above zero and the package has a currency code. Package
	/// types not listed here are ignored.
	/// </summary>
	public void TrackIapPackagePurchased(IAPPackageConfiguration iapPackageConfiguration, bool restorePurchase, int revenueInCents, string itemId, string receipt, string signature) {
		if (restorePurchase) {
			return;
		}

		switch (iapPackageConfiguration.iapPackageType) {
		case IAPPackageConfiguration.IAPPackageType.COINS:
			this.statisticsProfile.SetTotalTimesPremiumPackageBought(iapPackageConfiguration, this.statisticsProfile.GetTotalTimesPremiumPackageBought(iapPackageConfiguration) + 1);

			{
				var currencyCode = iapPackageConfiguration.cost.currencyCode;
				var itemType = "CoinPackage";
				var cartType = "Shop";
				if (revenueInCents > 0 && !string.IsNullOrEmpty(currencyCode)) {
					this.TrackBuyPremium(iapPackageConfiguration);
					this.TrackProductPurchased(revenueInCents, currencyCode, itemType, itemId, cartType, receipt, signature);
				}
			}
			break;
		case IAPPackageConfiguration.IAPPackageType.MENERGYBOOST:

			{
				var currencyCode = iapPackageConfiguration.cost.currencyCode;
				var itemType = "MaxEnergyBoost";
				var cartType = "Shop";
				if (revenueInCents > 0 && !string.IsNullOrEmpty(currencyCode)) {
					this.TrackBuyMaxEnergyBoost();
					this.TrackProductPurchased(revenueInCents, currencyCode, itemType, itemId, cartType, receipt, signature);
				}
			}
			break;
		case IAPPackageConfiguration.IAPPackageType.UNLIMITED_CHECKPOINTS:

			{
				var currencyCode = iapPackageConfiguration.cost.currencyCode;
				var itemType = "Checkpoints";
				var cartType = "Shop";
				if (revenueInCents > 0 && !string.IsNullOrEmpty(currencyCode)) {
					this.TrackBuyUnlimitedCheckpoints();
					this.TrackProductPurchased(revenueInCents, currencyCode, itemType, itemId, cartType, receipt, signature);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Every purchase carries the highest succeeded level. The shop singleton is cast to
	/// GameInAppStore to read its Android payment provider; only Google Play purchases pass the
	/// receipt and signature on, and every other provider uses the plain purchase call without
	/// them.
	/// </summary>
	private void TrackProductPurchased(int revenueInCents, string currencyCode, string itemType, string itemId, string cartType, string receipt, string signature) {
		Dictionary<string, string> parameters = new Dictionary<string, string>() {
			{ GameTracker.highestSucceededLevelParameterName, this.highestSucceededLevelParameterValue }
		};

		switch (((GameInAppStore)SingletonMonoBehaviour<InAppStore.InAppStore>.Instance).androidPaymentProvider) {
		case TordeRel.InAppStore.InAppStore.AndroidPaymentProvider.GooglePlay:
			Tracker.Tracker.TrackPurchase_GooglePlay(currencyCode, revenueInCents, itemType, itemId, cartType, receipt, signature, parameters);
			break;
		default:
			Tracker.Tracker.TrackPurchase(currencyCode, revenueInCents, itemType, itemId, cartType, parameters);
			break;
		}
	}

	public void TrackFriendsInvited(int count, int totalCount) {
		string eventName = "FriendsInvited";
		Dictionary<string, string> eventProperties = new Dictionary<string, string>();
		eventProperties.Add("FriendInviteCount", count.ToString());
		eventProperties.Add("TotalFriendInviteCount", totalCount.ToString());

		Tracker.Tracker.TrackEvent(eventName, eventProperties);
	}

	/// <summary>
	/// Pads the id to two digits, e.g. 3 becomes "03".
	/// </summary>
	private string FormattedCharacterId(Character character) {
		return character.Id.ToString("D2");
	}

	/// <summary>
	/// Character id 1 produces no event; for id 7 the event is "Char07Unlocked".
	/// </summary>
	public void TrackCharUnlocked(Character character) {
		if (character.Id == 1) {
			return;
		}

		string eventName = "Char" + this.FormattedCharacterId(character) + "Unlocked";

		Dictionary<string, string> eventProperties = new Dictionary<string, string>();
		eventProperties.Add(highestSucceededLevelParameterName, this.highestSucceededLevelParameterValue);

		Tracker.Tracker.TrackEvent(eventName, eventProperties);
	}

	public void TrackCharHatched(Character character) {
		string eventName = "Char" + this.FormattedCharacterId(character) + "Hatched";

		Dictionary<string, string> eventProperties = new Dictionary<string, string>();

		Tracker.Tracker.TrackEvent(eventName, eventProperties);
	}

	public void TrackPirateDetected() {
		string eventName = "Pirate";
		Dictionary<string, string> eventProperties = new Dictionary<string, string>();
		eventProperties.Add(highestSucceededLevelParameterName, this.highestSucceededLevelParameterValue);

		Tracker.Tracker.TrackEvent(eventName, eventProperties);
	}

	/// <summary>
	/// Deaths and starts are sent as bucket names rather than raw counts. Each character adds a key
	/// such as "Char03Lvl" holding its CharacterState text; Dictionary.Add throws if two characters
	/// in the list share an id. The event name pads the level index to three digits, e.g. index 7
	/// gives "L007First".
	/// </summary>
	public void TrackLevelFirstSuccess(LevelTargetInfo levelInfo, List<Character> characters) {
		int totalNumberOfTrophies = TrophyManager.instance.getTotalCollectedTrophiesCount(GameTracker.trophyClasses);
		Bucket deathsBucket = this.FindBucket(GameTracker.numberOfDeathsBuckets, levelInfo.numberOfDeaths);
		Bucket startsBucket = this.FindBucket(GameTracker.numberOfLevelStartsBuckets, levelInfo.numberOfLevelStarts);
		bool checkpointUsed = LevelCheckpointHandler.checkpointUsed;
        string playerLevel = SingletonInitializationBehaviour<PlayerLevelManager>.instance.GetPlayerLevel().ToString();
		Dictionary<string, string> eventProperties = new Dictionary<string, string>() {
			{ "TotalNumberOfTrophies", totalNumberOfTrophies.ToString() },
			{ "NumberOfDeaths", deathsBucket.name },
			{ "NumberOfLevelStarts", startsBucket.name },
			{ "CheckpointUsed", checkpointUsed.ToString() },
			{ "PlayerLvl", playerLevel}
		};

		for (int i = 0; i < characters.Count; ++i) {
			this.stringBuilder.Length = 0;
            Character character = characters[i];
			this.stringBuilder.Append("Char");
			this.stringBuilder.Append(this.FormattedCharacterId(character));
			this.stringBuilder.Append("Lvl");
			eventProperties.Add(this.stringBuilder.ToString(), character.CharacterState.ToString());
		}

		Tracker.Tracker.TrackEvent("L" + levelInfo.index.ToString("D3") + "First", eventProperties);
	}

	/// <summary>
	/// The ID combines the padded level index and the reward id, e.g. level 12 and reward 3 give
	/// "L012_3".
	/// </summary>
	public void TrackItemRewardCollected(LevelTargetInfo levelInfo, int rewardIdInLevel) {
		string eventName = "ItemRewardCollected";
		Dictionary<string, string> eventProperties = new Dictionary<string, string>();
		eventProperties.Add("ID", "L" + levelInfo.index.ToString("D3") + "_" + rewardIdInLevel);

		Tracker.Tracker.TrackEvent(eventName, eventProperties);
	}

	public void TrackTrophyUnlocked(ATrophy trophy) {
		string eventName = "Trophy" + trophy.Id + "Unlocked";
		Dictionary<string, string> eventProperties = new Dictionary<string, string>();
		eventProperties.Add(currentLevelParameterName, this.currentLevelParameterValue);

		Tracker.Tracker.TrackEvent(eventName, eventProperties);
	}

	public void TrackCheckpointUsed(EnergyBarrier energyBarrier) {
		string eventName = "Checkpoint" + energyBarrier.id + "Used";
		Dictionary<string, string> eventProperties = new Dictionary<string, string>();
		eventProperties.Add(currentLevelParameterName, this.currentLevelParameterValue);

		Tracker.Tracker.TrackEvent(eventName, eventProperties);
	}

	/// <summary>
	/// Sent only when the total premium use counter reads exactly 1; this class never increments
	/// that counter, so it must already include the current use.
	/// </summary>
	private void TrackUsePremium1st(PremiumSink premiumSink) {
		if (statisticsProfile.totalTimesPremiumUsed == 1) {
			string eventName = "UsePremium1st";
			Dictionary<string, string> eventProperties = new Dictionary<string, string>{
				{ "PremiumSink", premiumSink.ToString() },
				{ highestSucceededLevelParameterName, this.highestSucceededLevelParameterValue }
			};

			Tracker.Tracker.TrackEvent(eventName, eventProperties);
		}
	}

	/// <summary>
	/// Always sends the general event with the running total; the "1st" event follows only when
	/// that total is exactly 1, and then the overall first-use check runs for the Energy sink.
	/// </summary>
	public void TrackUsePremiumForEnergy() {
		var totalTimesPremiumUsedForEnergy = this.statisticsProfile.totalTimesPremiumUsedForEnergy;

		string eventName = "UsePremiumForEnergy";
		Dictionary<string, string> eventProperties = new Dictionary<string, string>() {
			{ GameTracker.energyShopEnteredFromWhereParameterName, this.energyShopEnteredFromWhereParameterValue },
			{ "TotalTimesPremiumUsedForEnergy", totalTimesPremiumUsedForEnergy.ToString() }
		};

		Tracker.Tracker.TrackEvent(eventName, eventProperties);

		if (totalTimesPremiumUsedForEnergy == 1) {
			string firstEventName = "UsePremiumForEnergy1st";
			eventProperties = new Dictionary<string, string> {
				{ GameTracker.energyShopEnteredFromWhereParameterName, this.energyShopEnteredFromWhereParameterValue },
				{ highestSucceededLevelParameterName, this.highestSucceededLevelParameterValue }
			};

			Tracker.Tracker.TrackEvent(firstEventName, eventProperties);
		}

		this.TrackUsePremium1st(PremiumSink.Energy);
	}

	/// <summary>
	/// Same pattern as the energy variant, keyed by the current level and the checkpoint counter.
	/// </summary>
	public void TrackUsePremiumForCheckpoints() {
		var totalTimesPremiumUsedForCheckpoints = this.statisticsProfile.totalTimesPremiumUsedForCheckpoints;

		string eventName = "UsePremiumForCheckpoints";
		Dictionary<string, string> eventProperties = new Dictionary<string, string>() {
			{ currentLevelParameterName, this.currentLevelParameterValue },
			{ "TotalTimesPremiumUsedForCheckpoints", totalTimesPremiumUsedForCheckpoints.ToString() }
		};

		Tracker.Tracker.TrackEvent(eventName, eventProperties);

		if (totalTimesPremiumUsedForCheckpoints == 1) {
			string firstEventName = "UsePremiumForCheckpoints1st";
			eventProperties = new Dictionary<string, string> {
				{ highestSucceededLevelParameterName, this.highestSucceededLevelParameterValue },
				{ currentLevelParameterName, this.currentLevelParameterValue }
			};

			Tracker.Tracker.TrackEvent(firstEventName, eventProperties);
		}

		this.TrackUsePremium1st(PremiumSink.Checkpoints);
	}

	/// <summary>
	/// Same pattern, carrying the puzzle id in both the general and the first-use event.
	/// </summary>
	public void TrackUsePremiumForPuzzleHints(int puzzleId) {
		var totalTimesPremiumUsedForPuzzleHints = this.statisticsProfile.totalTimesPremiumUsedForPuzzleHints;

		string eventName = "UsePremiumForPuzzleHints";
		Dictionary<string, string> eventProperties = new Dictionary<string, string>() {
			{ "puzzleId", puzzleId.ToString() },
			{ "TotalTimesPremiumUsedForPuzzleHints", totalTimesPremiumUsedForPuzzleHints.ToString() }
		};

		Tracker.Tracker.TrackEvent(eventName, eventProperties);

		if (totalTimesPremiumUsedForPuzzleHints == 1) {
			string firstEventName = "UsePremiumForPuzzleHints1st";
			eventProperties = new Dictionary<string, string> {
				{ "puzzleId", puzzleId.ToString() },
				{ highestSucceededLevelParameterName, this.highestSucceededLevelParameterValue }
			};

			Tracker.Tracker.TrackEvent(firstEventName, eventProperties);
		}

		this.TrackUsePremium1st(PremiumSink.PuzzleHints);
	}
	/// <summary>
	/// Same pattern, keyed by the current level and the in-level hint counter.
	/// </summary>
	public void TrackUsePremiumForInLevelHints() {
		var totalTimesPremiumUsedForInLevelHints = this.statisticsProfile.totalTimesPremiumUsedForInLevelHints;

		string eventName = "UsePremiumForInLevelHints";
		Dictionary<string, string> eventProperties = new Dictionary<string, string>() {
			{ currentLevelParameterName, this.currentLevelParameterValue },
			{ "TotalTimesPremiumUsedForInLevelHints", totalTimesPremiumUsedForInLevelHints.ToString() }
		};

		Tracker.Tracker.TrackEvent(eventName, eventProperties);

		if (totalTimesPremiumUsedForInLevelHints == 1) {
			string firstEventName = "UsePremiumForInLevelHints1st";
			eventProperties = new Dictionary<string, string> {
				{ currentLevelParameterName, this.currentLevelParameterValue },
				{ highestSucceededLevelParameterName, this.highestSucceededLevelParameterValue }
			};

			Tracker.Tracker.TrackEvent(firstEventName, eventProperties);
		}

		this.TrackUsePremium1st(PremiumSink.InLevelHints);
	}

	/// <summary>
	/// Same pattern for keys; the first-use event carries only the highest succeeded level.
	/// </summary>
	public void TrackUsePremiumForKeys() {
		var totalTimesPremiumUsedForKeys = this.statisticsProfile.totalTimesPremiumUsedForKeys;

		string eventName = "UsePremiumForKeys";
		Dictionary<string, string> eventProperties = new Dictionary<string, string>() {
			{ highestSucceededLevelParameterName, this.highestSucceededLevelParameterValue },
			{ "TotalTimesPremiumUsedForKeys", totalTimesPremiumUsedForKeys.ToString() }
		};

		Tracker.Tracker.TrackEvent(eventName, eventProperties);

		if (totalTimesPremiumUsedForKeys == 1) {
			string firstEventName = "UsePremiumForKeys1st";
			eventProperties = new Dictionary<string, string> {
				{ highestSucceededLevelParameterName, this.highestSucceededLevelParameterValue }
			};

			Tracker.Tracker.TrackEvent(firstEventName, eventProperties);
		}

		this.TrackUsePremium1st(PremiumSink.Keys);
	}

	/// <summary>
	/// Counts only special trophies for the trophy property. The event name appends the package
	/// index, e.g. index 2 gives "BuyPremium2", plus "BuyPremium2First" when this package's
	/// purchase count is 1, which relies on TrackIapPackagePurchased having raised that count
	/// first.
	/// </summary>
	private void TrackBuyPremium(IAPPackageConfiguration iapPackageConfiguration) {
		int totalCollectedTrophiesCount = TrophyManager.instance.getTotalCollectedTrophiesCount(GameTracker.specialTrophyClasses);
		string totalNumberOfTrophyParameterName = "TotalNumberOfTrophy4";
		string totalNumberOfTrophyParameterValue = totalCollectedTrophiesCount.ToString();
		string eventName = "BuyPremium" + iapPackageConfiguration.index;
		Dictionary<string, string> eventProperties = new Dictionary<string, string> {
			{ premiumShopEnteredFromWhereParameterName, this.premiumShopEnteredFromWhereParameterValue },
			{ totalNumberOfTrophyParameterName, totalNumberOfTrophyParameterValue }
		};

		Tracker.Tracker.TrackEvent(eventName, eventProperties);

		if (this.statisticsProfile.GetTotalTimesPremiumPackageBought(iapPackageConfiguration) == 1) {
			string firstEventName = "BuyPremium" + iapPackageConfiguration.index + "First";
			eventProperties = new Dictionary<string, string> {
				{ premiumShopEnteredFromWhereParameterName, this.premiumShopEnteredFromWhereParameterValue },
				{ highestSucceededLevelParameterName, this.highestSucceededLevelParameterValue },
				{ totalNumberOfTrophyParameterName, totalNumberOfTrophyParameterValue }
			};

			Tracker.Tracker.TrackEvent(firstEventName, eventProperties);
		}
	}

	private void TrackBuyMaxEnergyBoost() {
		string eventName = "BuyMaxEnergyBoost";
		Dictionary<string, string> eventProperties = new Dictionary<string, string> {
			{ highestSucceededLevelParameterName, this.highestSucceededLevelParameterValue },
			{ energyShopEnteredFromWhereParameterName, this.energyShopEnteredFromWhereParameterValue }
		};

		Tracker.Tracker.TrackEvent(eventName, eventProperties);
	}

	/// <summary>
	/// Also reports how many checkpoints had been used before the purchase, read from the
	/// statistics profile.
	/// </summary>
	private void TrackBuyUnlimitedCheckpoints() {
		var eventName = "BuyUnlimitedCheckpoints";
		var eventProperties = new Dictionary<string, string> {
			{ highestSucceededLevelParameterName, this.highestSucceededLevelParameterValue },
			{ energyShopEnteredFromWhereParameterName, this.energyShopEnteredFromWhereParameterValue },
			{ "CheckpointsUsedBefore", this.statisticsProfile.totalTimesCheckpointUsed.ToString() }
		};

		Tracker.Tracker.TrackEvent(eventName, eventProperties);
	}

	/// <summary>
	/// The first-entry event depends on OnLayerChanged having raised totalTimesPremiumShopEntered
	/// before this call.
	/// </summary>
	private void TrackPremiumShopEntered() {
		string eventName = "PremiumShopEntered";
		Dictionary<string, string> eventProperties = new Dictionary<string, string> {
			{ premiumShopEnteredFromWhereParameterName, this.premiumShopEnteredFromWhereParameterValue }
		};

		Tracker.Tracker.TrackEvent(eventName, eventProperties);

		if (this.statisticsProfile.totalTimesPremiumShopEntered == 1) {
			string firstEventName = "PremiumShopEntered1st";
			eventProperties = new Dictionary<string, string> {
				{ premiumShopEnteredFromWhereParameterName, this.premiumShopEnteredFromWhereParameterValue },
				{ highestSucceededLevelParameterName, this.highestSucceededLevelParameterValue }
			};

			Tracker.Tracker.TrackEvent(firstEventName, eventProperties);
		}
	}

	/// <summary>
	/// Enum values are sent by name, e.g. ResourceType.Premium as "Premium".
	/// </summary>
	public void TrackResourceReceived(ResourceType resourceType, float amount, ResourceLocation resourceLocation) {
		Tracker.Tracker.TrackResourceReceived(resourceType.ToString(), amount, resourceLocation.ToString());
	}

	public void TrackResourceSpent(ResourceType resourceType, float amount, ResourceLocation resourceLocation) {
		Tracker.Tracker.TrackResourceSpent(resourceType.ToString(), amount, resourceLocation.ToString());
	}

	public void TrackVideoForCheckpoints() {
		string eventName = "VideoForCheckpoints";
		Dictionary<string, string> eventProperties = new Dictionary<string, string>();
		eventProperties.Add(currentLevelParameterName, this.currentLevelParameterValue);

		Tracker.Tracker.TrackEvent(eventName, eventProperties);
	}

	/// <summary>
	/// The delivery events for rewarded videos carry no properties.
	/// </summary>
	public void TrackVideoForCheckpointsDeliv() {
		string eventName = "VideoForCheckpointsDeliv";
		Dictionary<string, string> eventProperties = new Dictionary<string, string>();

		Tracker.Tracker.TrackEvent(eventName, eventProperties);
	}

	public void TrackVideoForLevelStart() {
		string eventName = "VideoForLevelStart";
		Dictionary<string, string> eventProperties = new Dictionary<string, string>();
		eventProperties.Add(currentLevelParameterName, this.currentLevelParameterValue);

		Tracker.Tracker.TrackEvent(eventName, eventProperties);
	}

	public void TrackVideoForLevelStartDeliv() {
		string eventName = "VideoForLevelStartDeliv";
		Dictionary<string, string> eventProperties = new Dictionary<string, string>();

		Tracker.Tracker.TrackEvent(eventName, eventProperties);
	}

	/// <summary>
	/// Reports how the minigame was entered from the last value assigned to minigameEnterMethod.
	/// </summary>
	public void TrackVideoForKeys() {
		string eventName = "VideoForKeys";
		Dictionary<string, string> eventProperties = new Dictionary<string, string>() {
			{ "MinigameEnteredFromWhere", this.minigameEnterMethod.ToString() },
			{ highestSucceededLevelParameterName, this.highestSucceededLevelParameterValue }
		};

		Tracker.Tracker.TrackEvent(eventName, eventProperties);
	}

	public void TrackVideoForKeysDeliv() {
		var eventName = "VideoForKeysDeliv";
		var eventProperties = new Dictionary<string, string>();

		Tracker.Tracker.TrackEvent(eventName, eventProperties);
	}

	public void TrackUseKey() {
		string eventName = "UseKey";
		Dictionary<string, string> eventProperties = new Dictionary<string, string>() {
			{ highestSucceededLevelParameterName, this.highestSucceededLevelParameterValue }
		};

		Tracker.Tracker.TrackEvent(eventName, eventProperties);
	}

	/// <summary>
	/// Inclusive integer range with a display name used as an event property value, e.g. (3, 5,
	/// "3-5") holds 3, 4 and 5.
	/// </summary>
	private class Bucket
	{
		public readonly int lowerBound;
		public readonly int upperBound;
		public readonly string name;

		/// <summary>
		/// Throws ArgumentException when the lower bound exceeds the upper bound; equal bounds make
		/// a single-value bucket such as "0".
		/// </summary>
		public Bucket(int lowerBound, int upperBound, string name) {
			if (lowerBound > upperBound) {
				throw new ArgumentException();
			}

			this.lowerBound = lowerBound;
			this.upperBound = upperBound;
			this.name = name;
		}

		public bool Contains(int value) {
			return this.lowerBound <= value && value <= this.upperBound;
		}
	}
}
