/*
 * Saved state of one treasure by id: whether its unlock was confirmed and its reward collected.
 */
using ProtoBuf;

[ProtoContract]
public class SerializedTreasure
{
	[ProtoMember(1)]
	public int treasureId;
	[ProtoMember(2)]
	public bool unlockConfirmed;
	[ProtoMember(3)]
	public bool rewardCollected;

	private SerializedTreasure()
	{
	}

	public SerializedTreasure(int treasureId)
	{
		this.treasureId = treasureId;
	}
}
