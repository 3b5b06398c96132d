/*
 * Completion flag for each tutorial, keyed by name; starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class SerializedTutorials
{
	[ProtoMember(1)]
	public Dictionary<string, bool> completedTutorials = new Dictionary<string, bool>();
}
