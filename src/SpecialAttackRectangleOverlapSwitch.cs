/*
 * When the character enters this trigger during play and the switch is pressable, sets the named
 * switch on, starts the level's special attack and plays a barrier-break sound.
 */
using UnityEngine;
using TordeRel;

[SerializeWithLevelAttribute]
public class SpecialAttackRectangleOverlapSwitch : Switch {


	public void OnTriggerEnter2D(Collider2D coll) {
		if (this.IsSwitchPressable() 
			&& coll == this.charPhysics.characterCollider  
			&& this.levelStateManager.State == LevelStateManager.LevelState.Playing) {

			switchSystem.SetSwitchStateManually(this.switchName, true);
			this.levelStateManager.SpecialAttack();
			AudioController.Play("break_characterbarrier");

		};
	}
}
