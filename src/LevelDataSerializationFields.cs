using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The part of LevelDataSerialization that puts the stored field values into the components of
/// a built level object.
/// </summary>
public partial class LevelDataSerialization
{
	/// <summary>
	/// Sets every [SerializeFieldWithLevel] field of the [SerializeWithLevel] components below go
	/// from the stored values; editor-only fields only from editor data, when it is given.
	/// </summary>
	void DeSerializeComponentValues(GameObject go, InstantiatedPrefab pref, AssetBundleLoader loader, SerializedLevelPrefab editorData)
	{
		foreach (var component in go.GetComponentsInChildren<MonoBehaviour>(true)) {
			var type = component.GetType();
			if (!type.IsDefined(typeof(SerializeWithLevelAttribute), true)) continue;
			var path = getPrefabComponentPath(component.gameObject, go);
			var postFix = component is ASerializeWithLevelBase ? ((ASerializeWithLevelBase)component).optPostFix : string.Empty;
			for (var t = type; t != null; t = t.BaseType) {
				foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					var attribute = (SerializeFieldWithLevelAttribute)field.GetCustomAttributes(typeof(SerializeFieldWithLevelAttribute), false).FirstOrDefault();
					if (attribute == null) continue;
					var source = attribute.editorData ? editorData : pref.slp;
					var stored = source == null ? null : source.fieldValues.FirstOrDefault(v =>
						v.path == path && v.component == t.Name + postFix && v.internalID == attribute.internalID);
					if (stored != null) field.SetValue(component, Parse(stored.value, field.FieldType));
				}
			}
		}
	}

	static object Parse(string text, Type type)
	{
		var parts = type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Rect) ? text.Split(';').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray() : null;
		if (type == typeof(Rect)) return new Rect(parts[0], parts[1], parts[2], parts[3]);
		if (type == typeof(Vector2)) return new Vector2(parts[0], parts[1]);
		if (type == typeof(Vector3)) return new Vector3(parts[0], parts[1], parts[2]);
		if (type.IsEnum) return Enum.Parse(type, text);
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}
}
