using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;

/// <summary>
/// One object of a level: the prefab it is made from ("Category/Name"), its pose, the values of
/// its level-serialized fields and the objects beneath it.
/// </summary>
[ProtoContract]
public class SerializedLevelPrefab
{
	[ProtoMember(1)]
	public string prefabName;
	[ProtoMember(2, IsRequired = true)]
	public Vector3 position;
	[ProtoMember(3, IsRequired = true)]
	public Vector3 rotation;
	[ProtoMember(4, IsRequired = true)]
	public Vector3 scale = Vector3.one;
	[ProtoMember(5)]
	public List<SerializedLevelPrefab> childPrefabs = new List<SerializedLevelPrefab>();
	[ProtoMember(6)]
	public List<SerializedFieldValue> fieldValues = new List<SerializedFieldValue>();
}

/// <summary>
/// The value of a [SerializeFieldWithLevel] field: the component's path below the object
/// ("/A/B/"), the name of the class that declares the field with the component's postfix (ids are
/// unique only within a class), the field's id and the value as text.
/// </summary>
[ProtoContract]
public class SerializedFieldValue
{
	[ProtoMember(1)]
	public string path;
	[ProtoMember(2)]
	public string component;
	[ProtoMember(3)]
	public int internalID;
	[ProtoMember(4)]
	public string value;
}
