using ProtoBuf;

[ProtoContract]
public class SerializedCharacter
{
	/// <summary>
	/// Ordered: callers test ">= UNLOCKED" for unlocked or hatched. A new entry starts LOCKED.
	/// </summary>
	public enum CharacterState
	{
		LOCKED,
		UNLOCKED,
		HATCHED,
	}

	[ProtoMember(1)]
	public int characterId;
	[ProtoMember(2)]
	public CharacterState characterState;
	[ProtoMember(3)]
	public bool onceVisitedFlag;

	private SerializedCharacter()
	{
	}

	public SerializedCharacter(int id)
	{
		characterId = id;
	}
}
