using ProtoBuf;

[ProtoContract]
public class SerializedOptions
{
	// A fresh install plays sound and shows notifications. The members are always written, so a
	// stored 0 or false does not read back as these defaults.
	[ProtoMember(1, IsRequired = true)]
	public float effectVolume = 1f;
	[ProtoMember(2, IsRequired = true)]
	public float musicVolume = 1f;
	[ProtoMember(3, IsRequired = true)]
	public bool showNotifications = true;
}
