/*
 * A property attribute for fields and properties that carries an internal ID and an editor-data
 * flag in readonly fields.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class SerializeFieldWithLevelAttribute : PropertyAttribute {

	public readonly int internalID;
	public readonly bool editorData;
	
	public SerializeFieldWithLevelAttribute(int internalID, bool editorData = false) {
		this.internalID = internalID;
		this.editorData = editorData;
	}

	public SerializeFieldWithLevelAttribute() : this(0) {
	}

	/// <summary>
	/// Only the Editor level sets editorData to true, and the ID is 0, as in the parameterless
	/// form.
	/// </summary>
	public SerializeFieldWithLevelAttribute(SerializeLevel.Level level) : this(0, level == SerializeLevel.Level.Editor) {
	}

}
