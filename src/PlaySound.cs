/*
 * Plays the inspector-set sound every time the component is enabled.
 */
using UnityEngine;
using TordeRel;

public class PlaySound : InitializationBehaviour {

	[SerializeField] string soundName;

	protected override void OnEnableEx() {
		base.OnEnableEx();
		AudioController.Play(soundName);
	}
}
