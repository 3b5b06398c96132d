using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// Progress of one target (level, story, barrier, reward), looked up by name.
/// </summary>
[ProtoContract]
public class SerializedLevel
{
	[ProtoMember(1)]
	public string name;
	[ProtoMember(2)]
	public bool done;
	[ProtoMember(3)]
	public List<int> collectedEnergyBarrierRefunds = new List<int>();
	[ProtoMember(4)]
	public List<string> foundLevelSecretRooms = new List<string>();
	[ProtoMember(5)]
	public List<string> unlockedLevelHints = new List<string>();
	[ProtoMember(6)]
	public List<int> collectedLevelTrophies = new List<int>();
	[ProtoMember(7)]
	public List<int> collectedLevelRewards = new List<int>();

	// -1 means no best time yet. Always written, so a stored 0 does not read back as -1.
	[ProtoMember(8, IsRequired = true)]
	public long bestTimeInMs = -1;
	[ProtoMember(9, IsRequired = true)]
	public long bestTimeSpecialTrophyInMs = -1;

	/// <summary>
	/// Null until TargetProfile.SetCheckpointBestTimes stores a copy.
	/// </summary>
	[ProtoMember(10)]
	public Dictionary<int, long> checkpointBestTimes;
	[ProtoMember(11)]
	public int numberOfLevelStarts;
	[ProtoMember(12)]
	public int numberOfDeaths;

	private SerializedLevel()
	{
	}

	public SerializedLevel(string name)
	{
		this.name = name;
	}
}
