/*
 * A button that plays the inspector-set sound on every click.
 */
using UnityEngine;
using TordeRel;

public class PlaySoundButton : CSButton {

	[SerializeField] string soundName;
	
	protected override void OnClicked() {
		AudioController.Play(soundName);
	}
}
