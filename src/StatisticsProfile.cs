/*
 * Keeps the player's running statistics as properties over a SerializedStatistics object taken
 * from the Profile service, and counts coin purchases reported by the Purchaser service. AwakeEx
 * waits for the base initialization and both services, then binds the statistics and subscribes to
 * package purchases; OnDestroyEx removes that subscription. Every setter stores the value and
 * calls SetChanged, and several raise a static change event first, so listeners already see the
 * new value. A cheat GUI section adds buttons that raise some counters through those same setters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using TordeRel.CheatGui;

public class StatisticsProfile : SingletonInitializationBehaviour<StatisticsProfile>
{
	/// <summary>
	/// Excluded from Unity serialization; AwakeEx binds it to the statistics inside the profile's
	/// serialized profile, and every property reads and writes through it.
	/// </summary>
	[NonSerialized]
	private SerializedStatistics serializedStatistics;
	/// <summary>
	/// Kept so OnDestroyEx can unsubscribe from the same Purchaser that AwakeEx subscribed to.
	/// </summary>
	private Purchaser purchaser;

	/// <summary>
	/// Static events raised by the matching setters after the value is stored and before
	/// SetChanged. JelliesChanged fires only for allJellies, not levelJellies, and TrophiesChanged
	/// fires for both normal and special trophy counts.
	/// </summary>
	public static event Action JumpsChanged;
	public static event Action JelliesChanged;
	public static event Action TrophiesChanged;
	public static event Action CollectedIngameRewardsChanged;
	public static event Action SecretRoomEnteredChanged;
	public static event Action TimesDiedChanged;
	public static event Action AirTimeChanged;

	[CheatGuiDisplayable(true, true)]
	public int jumps
	{
		get { return serializedStatistics.jumps; }
		set
		{
			serializedStatistics.jumps = value;
			if (JumpsChanged != null)
				JumpsChanged();
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int allJellies
	{
		get { return serializedStatistics.allJellies; }
		set
		{
			serializedStatistics.allJellies = value;
			if (JelliesChanged != null)
				JelliesChanged();
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int levelJellies
	{
		get { return serializedStatistics.levelJellies; }
		set
		{
			serializedStatistics.levelJellies = value;
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int trophies
	{
		get { return serializedStatistics.collectedTrophies; }
		set
		{
			serializedStatistics.collectedTrophies = value;
			if (TrophiesChanged != null)
				TrophiesChanged();
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int specialTrophies
	{
		get { return serializedStatistics.collectedSpecialTrophies; }
		set
		{
			serializedStatistics.collectedSpecialTrophies = value;
			if (TrophiesChanged != null)
				TrophiesChanged();
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int collectedSecrets
	{
		get { return serializedStatistics.collectedSecrets; }
		set
		{
			serializedStatistics.collectedSecrets = value;
			if (CollectedIngameRewardsChanged != null)
				CollectedIngameRewardsChanged();
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int enteredSecretRooms
	{
		get { return serializedStatistics.enteredSecretRooms; }
		set
		{
			serializedStatistics.enteredSecretRooms = value;
			if (SecretRoomEnteredChanged != null)
				SecretRoomEnteredChanged();
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int characterDeaths
	{
		get { return serializedStatistics.timesDied; }
		set
		{
			serializedStatistics.timesDied = value;
			if (TimesDiedChanged != null)
				TimesDiedChanged();
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public float airTime
	{
		// The backing field is in milliseconds, so the cheat button adds 600000 for ten minutes.
		get { return serializedStatistics.timeSpentInAirMs; }
		set
		{
			serializedStatistics.timeSpentInAirMs = value;
			if (AirTimeChanged != null)
				AirTimeChanged();
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int coinsPurchased
	{
		get
		{
			int amount = 0;
			// Get reports through its return value whether it produced an amount; when it does
			// not, the property reads as 0 rather than whatever amount holds.
			if (serializedStatistics.premiumPurchased.Get(ref amount))
				return amount;
			return 0;
		}
		set
		{
			// Written through Set rather than plain assignment, so reading it back has to go
			// through Get.
			serializedStatistics.premiumPurchased.Set(value);
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int coinPackagesPurchased
	{
		get
		{
			int amount = 0;
			// Same Get-or-zero pattern as coinsPurchased.
			if (serializedStatistics.premiumPackagesPurchased.Get(ref amount))
				return amount;
			return 0;
		}
		set
		{
			serializedStatistics.premiumPackagesPurchased.Set(value);
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public bool ratingButtonClicked
	{
		get { return serializedStatistics.ratingButtonClicked; }
		set
		{
			serializedStatistics.ratingButtonClicked = value;
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int highestSucceededLevel
	{
		get { return serializedStatistics.highestSucceededLevel; }
		set
		{
			serializedStatistics.highestSucceededLevel = value;
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public bool specialTrophyUnlocked
	{
		get { return serializedStatistics.specialTrophyUnlocked; }
		set
		{
			serializedStatistics.specialTrophyUnlocked = value;
			SetChanged();
		}
	}

	[CheatGuiInvokable(true, true)]
	public void ToggleSpecialTrophyUnlocked()
	{
		// Goes through the property setter, so the toggle is also marked with SetChanged.
		specialTrophyUnlocked = !specialTrophyUnlocked;
	}

	[CheatGuiDisplayable(true, true)]
	public int totalTimesPremiumUsed
	{
		get
		{
			// Sums the five per-use counters; shop entries and checkpoint uses are tracked
			// separately and are not part of this total. There is no setter, so it changes only
			// when one of the five does.
			return totalTimesPremiumUsedForEnergy + totalTimesPremiumUsedForCheckpoints + totalTimesPremiumUsedForPuzzleHints + totalTimesPremiumUsedForInLevelHints + totalTimesPremiumUsedForKeys;
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int totalTimesPremiumUsedForEnergy
	{
		get { return serializedStatistics.totalTimesPremiumUsedForEnergy; }
		set
		{
			serializedStatistics.totalTimesPremiumUsedForEnergy = value;
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int totalTimesPremiumUsedForCheckpoints
	{
		get { return serializedStatistics.totalTimesPremiumUsedForCheckpoints; }
		set
		{
			serializedStatistics.totalTimesPremiumUsedForCheckpoints = value;
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int totalTimesPremiumUsedForPuzzleHints
	{
		get { return serializedStatistics.totalTimesPremiumUsedForPuzzleHints; }
		set
		{
			serializedStatistics.totalTimesPremiumUsedForPuzzleHints = value;
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int totalTimesPremiumUsedForInLevelHints
	{
		get { return serializedStatistics.totalTimesPremiumUsedForInLevelHints; }
		set
		{
			serializedStatistics.totalTimesPremiumUsedForInLevelHints = value;
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int totalTimesPremiumUsedForKeys
	{
		get { return serializedStatistics.totalTimesPremiumUsedForKeys; }
		set
		{
			serializedStatistics.totalTimesPremiumUsedForKeys = value;
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int totalTimesPremiumShopEntered
	{
		get { return serializedStatistics.totalTimesPremiumShopEntered; }
		set
		{
			serializedStatistics.totalTimesPremiumShopEntered = value;
			SetChanged();
		}
	}

	[CheatGuiDisplayable(true, true)]
	public int totalTimesCheckpointUsed
	{
		get { return serializedStatistics.totalTimesCheckpointUsed; }
		set
		{
			serializedStatistics.totalTimesCheckpointUsed = value;
			SetChanged();
		}
	}

	protected override IEnumerable AwakeEx()
	{
		Profile profile = null;
		// Runs the base initialization and both service lookups together and resumes only after
		// all have finished, so profile and purchaser are assigned before the next lines use them.
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService<Profile>(ref profile, null, false, true), GetService<Purchaser>(ref purchaser, null, false, true));

		serializedStatistics = profile.serializedProfile.serializedStatistics;
		// Subscribed only after serializedStatistics is bound, so purchase callbacks can write
		// statistics.
		purchaser.IAPPackagePurchased += OnIapPackagePurchased;
	}

	protected override void OnDestroyEx()
	{
		// purchaser stays null if the object is destroyed before AwakeEx obtains the service, and
		// then the unsubscribe is skipped.
		if (purchaser != null)
			purchaser.IAPPackagePurchased -= OnIapPackagePurchased;
		base.OnDestroyEx();
	}

	private void OnIapPackagePurchased(IAPPackageConfiguration coinPackageConfiguration, bool restorePurchase, int revenueInCents, string itemId, string receipt, string signature)
	{
		// Only fresh purchases of coin packages count; restored purchases are skipped so a restore
		// adds nothing. Example: a 500-coin package with coinsPurchased at 1000 leaves 1500 and
		// adds one package, each through its setter, so SetChanged runs twice.
		if (coinPackageConfiguration.iapPackageType == IAPPackageConfiguration.IAPPackageType.COINS && !restorePurchase)
		{
			coinsPurchased += coinPackageConfiguration.amount;
			coinPackagesPurchased += 1;
		}
	}

	public int GetTotalTimesPremiumPackageBought(IAPPackageConfiguration coinPackageConfiguration)
	{
		// Counts are kept per package by its 1-based index, so package 1 uses slot 0.
		List<int> purchases = serializedStatistics.totalTimesPremiumPackagePurchases;
		if (purchases == null)
			return 0;

		int index = coinPackageConfiguration.index;
		// A package past the end of the list has no count yet and reads as 0: with three stored
		// entries, index 3 reads slot 2 while index 4 returns 0.
		if (purchases.Count < index)
			return 0;

		return serializedStatistics.totalTimesPremiumPackagePurchases[index - 1];
	}

	public void SetTotalTimesPremiumPackageBought(IAPPackageConfiguration coinPackageConfiguration, int times)
	{
		// A missing list is created here so the padding below has something to grow.
		if (serializedStatistics.totalTimesPremiumPackagePurchases == null)
			serializedStatistics.totalTimesPremiumPackagePurchases = new List<int>();

		List<int> purchases = serializedStatistics.totalTimesPremiumPackagePurchases;
		int index = coinPackageConfiguration.index;
		// Pads with zeros until the slot exists: setting index 3 on an empty list gives [0, 0,
		// times], and counts already stored stay as they are.
		while (purchases.Count < index)
			purchases.Add(0);

		purchases[index - 1] = times;
		SetChanged();
	}

	[CheatGuiCustomContent]
	private Cursor Menu(Cursor cursor)
	{
		return IncrementalButtons(cursor);
	}

	private Cursor IncrementalButtons(Cursor cursor)
	{
		// Each row takes one button height from the cursor. The increments go through the setters,
		// so the matching change events fire and the profile is marked changed.
		UnityEngine.Rect rect = cursor.Allocate(CheatGui.buttonHeight);
		if (UnityEngine.GUI.Button(rect, "Jumps + 100"))
			jumps += 100;

		rect = cursor.Allocate(CheatGui.buttonHeight);
		if (UnityEngine.GUI.Button(rect, "Jellies + 100"))
			allJellies += 100;

		rect = cursor.Allocate(CheatGui.buttonHeight);
		if (UnityEngine.GUI.Button(rect, "Deaths + 10"))
			characterDeaths += 10;

		rect = cursor.Allocate(CheatGui.buttonHeight);
		if (UnityEngine.GUI.Button(rect, "AirTime + 10 Min"))
			airTime += 600000f;

		return cursor;
	}
}
