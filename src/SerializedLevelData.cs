using System.Collections.Generic;
using ProtoBuf;

/// <summary>
/// A level as stored in its .ldat file: its theme and its objects.
/// </summary>
[ProtoContract]
public class SerializedLevelData
{
	[ProtoMember(1)]
	public string levelThemeVariant = string.Empty;
	[ProtoMember(2)]
	public List<SerializedLevelPrefab> levelObjects = new List<SerializedLevelPrefab>();
}
