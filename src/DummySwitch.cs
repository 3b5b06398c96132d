/*
 * Marker component carrying one switch name saved with the level.
 */
using TordeRel;
using UnityEngine;

[SerializeWithLevel]
public class DummySwitch : LevelStateListeningInitializationBehaviour
{
	[SerializeFieldWithLevel(22)]
	public SwitchSystem.SwitchName switchName;
}
