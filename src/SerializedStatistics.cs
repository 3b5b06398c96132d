/*
 * Lifetime counts of play and spending kept in the profile. The plain int and bool fields start at
 * zero or false. The two purchase totals are StoredValues, so they also tell whether they were
 * ever set.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class SerializedStatistics
{
	[ProtoMember(1)]
	public int jumps;
	[ProtoMember(2)]
	public int allJellies;
	[ProtoMember(3)]
	public int levelJellies;
	[ProtoMember(4)]
	public int collectedTrophies;
	[ProtoMember(5)]
	public int collectedSpecialTrophies;
	[ProtoMember(6)]
	public int collectedSecrets;
	[ProtoMember(7)]
	public int enteredSecretRooms;
	[ProtoMember(8)]
	public int timesDied;
	/// <summary>
	/// A float, unlike the int counters above, so fractional amounts are kept.
	/// </summary>
	[ProtoMember(9)]
	public float timeSpentInAirMs;
	[ProtoMember(10, IsRequired = true)]
	public StoredValue<int> premiumPurchased = new StoredValue<int>();
	[ProtoMember(11, IsRequired = true)]
	public StoredValue<int> premiumPackagesPurchased = new StoredValue<int>();
	[ProtoMember(12)]
	public bool ratingButtonClicked;
	[ProtoMember(13)]
	public int highestSucceededLevel;
	[ProtoMember(14)]
	public bool specialTrophyUnlocked;
	[ProtoMember(15)]
	public int totalTimesPremiumUsedForEnergy;
	[ProtoMember(16)]
	public int totalTimesPremiumUsedForCheckpoints;
	[ProtoMember(17)]
	public int totalTimesPremiumUsedForPuzzleHints;
	[ProtoMember(18)]
	public int totalTimesPremiumUsedForInLevelHints;
	[ProtoMember(19)]
	public int totalTimesPremiumUsedForKeys;
	[ProtoMember(20)]
	public int totalTimesPremiumShopEntered;
	[ProtoMember(21)]
	public int totalTimesCheckpointUsed;
	/// <summary>
	/// Indexed by IAPPackageConfiguration.index - 1. Null until StatisticsProfile creates it.
	/// </summary>
	[ProtoMember(22)]
	public List<int> totalTimesPremiumPackagePurchases;
	/// <summary>
	/// Unlike the package-purchase list above, this starts as an empty dictionary, so readers need
	/// no null check.
	/// </summary>
	[ProtoMember(23)]
	public Dictionary<string, int> rewardedVideoWatchCounts = new Dictionary<string, int>();
}
