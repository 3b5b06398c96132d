/*
 * Saved done flag of one level package, found by its name.
 */
using ProtoBuf;

[ProtoContract]
public class SerializedLevelPackage
{
	[ProtoMember(1)]
	public string name;
	[ProtoMember(2)]
	public bool done;

	/// <summary>
	/// Parameterless constructor that protobuf-net uses when reading.
	/// </summary>
	private SerializedLevelPackage()
	{
	}

	public SerializedLevelPackage(string name)
	{
		this.name = name;
	}
}
