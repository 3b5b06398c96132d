/*
 * Read flag of one tip, keyed by its lokaID string.
 */
using ProtoBuf;

[ProtoContract]
public class SerializedTip
{
	[ProtoMember(1)]
	public string lokaID;
	[ProtoMember(2)]
	public bool read;

	private SerializedTip()
	{
	}

	public SerializedTip(string lokaID, bool read)
	{
		this.lokaID = lokaID;
		this.read = read;
	}
}
