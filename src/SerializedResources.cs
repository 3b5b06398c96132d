/*
 * The player's premium currency and key counts, each unset until first Set.
 */
using ProtoBuf;

[ProtoContract]
public class SerializedResources
{
	[ProtoMember(1, IsRequired = true)]
	public StoredValue<int> premium1 = new StoredValue<int>();
	[ProtoMember(2, IsRequired = true)]
	public StoredValue<int> keys = new StoredValue<int>();
}
