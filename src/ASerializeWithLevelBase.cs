/*
 * Abstract base for level-state-listening behaviours that adds two inspector settings: an
 * auto-save-on-deselect flag and a serialization postfix for duplicate scripts.
 */
using TordeRel;
using UnityEngine;

public abstract class ASerializeWithLevelBase : LevelStateListeningInitializationBehaviour
{
	[Tooltip("This field indicates whether changes should get saved immediately when the gameobject gets deselected in Editor or not!\nThis saves the whole Level-File!")]
	public bool autoSaveOnDeselectInInspector;
	[Tooltip("This field is for a postfix for serialization if there is the same script on the same object a second time!")]
	public string optPostFix = string.Empty;
}
