using System;
using System.IO;
using ProtoBuf;
using ProtoBuf.Meta;

/// <summary>
/// Reads and writes the [ProtoContract] save-game and level data types through protobuf-net's
/// default runtime model.
/// </summary>
public class GundalfProtoBufSerializer
{
	/// <summary>
	/// Level objects keep their poses as engine vectors, stored by their components.
	/// </summary>
	static GundalfProtoBufSerializer()
	{
		RuntimeTypeModel.Default.Add(typeof(UnityEngine.Vector3), false).Add("x", "y", "z");
	}

	public void SerializeWithLengthPrefix( Stream dest, object value, Type type, PrefixStyle style, int fieldNumber )
	{
		RuntimeTypeModel.Default.SerializeWithLengthPrefix( dest, value, type, style, fieldNumber );
	}

	/// <summary>
	/// Returns null when the stream holds no further message.
	/// </summary>
	public object DeserializeWithLengthPrefix( Stream source, object value, Type type, PrefixStyle style, int fieldNumber )
	{
		return RuntimeTypeModel.Default.DeserializeWithLengthPrefix( source, value, type, style, fieldNumber );
	}
}
