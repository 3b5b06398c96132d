/*
 * Player level and the experience collected within it. A fresh profile starts at level 1, while
 * the experience value starts unset.
 */
using ProtoBuf;

[ProtoContract]
public class SerializedPlayerLevel
{
	[ProtoMember(1, IsRequired = true)]
	public StoredValue<int> collectedExpInLevel = new StoredValue<int>();
	[ProtoMember(2, IsRequired = true)]
	public StoredValue<int> playerLevel = new StoredValue<int>();

	public SerializedPlayerLevel()
	{
		// PlayerLevelManager indexes its level definitions with playerLevel - 1.
		playerLevel.Set(1);
	}
}
