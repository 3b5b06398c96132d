using ProtoBuf;

/// <summary>
/// Written in front of every saved profile so ProfileSerializer can reject disallowed versions.
/// </summary>
[ProtoContract]
public class SerializedProfileHeader
{
	public enum Version
	{
		V1,
		V2,
	}

	// Always written, so a V1 header is not read back as the constructor's V2.
	[ProtoMember(1, IsRequired = true)]
	public Version version;

	public SerializedProfileHeader()
	{
		version = Version.V2;
	}
}
