using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// The whole save game. A new instance is a valid fresh profile: every sub-object and collection
/// exists already.
/// </summary>
[ProtoContract]
public class SerializedProfile
{
	// Sub-objects are never null and so always written; IsRequired only says so (protobuf-net's
	// analyzer asks for it on members with a non-default initial value, collections excepted).
	[ProtoMember(1, IsRequired = true)]
	public StoredValue<bool> pirate = new StoredValue<bool>();
	[ProtoMember(2, IsRequired = true)]
	public StoredValue<bool> unlimitedCheckpointsShopPackageBought = new StoredValue<bool>();
	[ProtoMember(3)]
	public Dictionary<string, long> lastRewardedVideoWatchTimeTicks = new Dictionary<string, long>();

	[ProtoMember(4, IsRequired = true)]
	public SerializedResources serializedResources = new SerializedResources();
	[ProtoMember(5, IsRequired = true)]
	public SerializedEnergy serializedEnergy = new SerializedEnergy();
	[ProtoMember(6, IsRequired = true)]
	public SerializedCharacters serializedCharacters = new SerializedCharacters();
	[ProtoMember(7, IsRequired = true)]
	public SerializedStatistics serializedStatistics = new SerializedStatistics();
	[ProtoMember(8, IsRequired = true)]
	public SerializedOptions serializedOptions = new SerializedOptions();
	[ProtoMember(9, IsRequired = true)]
	public SerializedPlayerLevel serializedPlayerLevel = new SerializedPlayerLevel();
	[ProtoMember(10, IsRequired = true)]
	public SerializedTutorials serializedTutorials = new SerializedTutorials();
	[ProtoMember(11, IsRequired = true)]
	public SerializedMiniGame serializedMiniGame = new SerializedMiniGame();

	[ProtoMember(12)]
	public List<SerializedLevelPackage> serializedLevelPackages = new List<SerializedLevelPackage>();
	[ProtoMember(13)]
	public List<SerializedLevel> serializedLevels = new List<SerializedLevel>();
	[ProtoMember(14)]
	public List<SerializedUngatheredReward> ungatheredRewards = new List<SerializedUngatheredReward>();
	[ProtoMember(15)]
	public List<SerializedTip> serializedTips = new List<SerializedTip>();
	[ProtoMember(16)]
	public List<SerializedTreasure> serializedTreasures = new List<SerializedTreasure>();
	[ProtoMember(17)]
	public List<SerializedPuzzle> serializedPuzzles = new List<SerializedPuzzle>();
}
