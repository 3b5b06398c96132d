using ProtoBuf;

/// <summary>
/// A level as stored in its .ldat file.
/// </summary>
[ProtoContract]
public class SerializedLevelData
{
}
