using UnityEngine;

/// <summary>
/// Helper script for custom editors that use the Property drawers.
/// Put this on your object and the system
/// should find all of the persistent levelsettings attributes and deserialize them at the appropriate time.
/// </summary>
public class SerializedAttributeExplorer : MonoBehaviour {

	/// <summary>
	/// Applies only when a deselect happens in the Editor; each save rewrites the whole level file.
	/// </summary>
	[Tooltip("This field indicates whether changes should get saved immediately when the gameobject gets deselected in Editor or not!\nThis saves the whole Level-File!")]
	public bool autoSaveOnDeselectInInspector; //lets the user save changes automatically
	
}
