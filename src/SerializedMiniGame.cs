using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class SerializedMiniGame
{
	/// <summary>
	/// How often each mini-game reward id was collected.
	/// </summary>
	[ProtoMember(1)]
	public Dictionary<string, int> collectedRewards = new Dictionary<string, int>();
}
