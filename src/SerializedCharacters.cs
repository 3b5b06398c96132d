using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class SerializedCharacters
{
	[ProtoMember(1)]
	public List<SerializedCharacter> serializedCharacters = new List<SerializedCharacter>();
	/// <summary>
	/// Unset on a fresh profile; CharacterProfile then falls back to character 1.
	/// </summary>
	[ProtoMember(2, IsRequired = true)]
	public StoredValue<int> selectedCharacterId = new StoredValue<int>();
}
