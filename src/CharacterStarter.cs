/*
 * Makes the character's Rigidbody2D kinematic on awake, on death and on resets. A full reset moves
 * it to its recorded start position, and a checkpoint reset moves it to the last respawnable
 * checkpoint. On start or resume it waits for the next fixed step and then makes the body dynamic.
 * A checkpoint reset also stores that checkpoint's restart vector, which is applied once as a
 * scaled impulse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game;
using TordeRel;
using System.Linq;

public class CharacterStarter : LevelStateListeningInitializationBehaviour {

	private Rigidbody2D rb;
	private Vector3 startPosition;
	/// <summary>
	/// A zero vector means no impulse; the value is cleared after each resume, so a stored force is
	/// used only once.
	/// </summary>
	private Vector2 forceOnResume = Vector2.zero;
	public float resumeForceMultiplier = 3;

	protected override IEnumerable AwakeEx() {
		rb = GetComponent<Rigidbody2D>();
		rb.isKinematic = true;
		startPosition = transform.position;
		// Awake finishes only after the base setup and the LevelCheckpointHandler service are
		// ready, since checkpoint resets read from that handler.
		yield return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			WaitForServiceAlive<LevelCheckpointHandler>()
			);
	}

	public override void OnCharacterDies()
	{
		rb.isKinematic = true;
	}

	public override void OnLevelStartOrResume()
	{
		StartCoroutine(AddForceInFixed());
	}

	IEnumerable AddForceInFixed(){
		// Waiting for the fixed step means the body switches to dynamic and receives the impulse
		// inside the physics loop.
		yield return new WaitForFixedUpdate();
		rb.isKinematic = false;
		if(forceOnResume != Vector2.zero)
		{
			Debug.Log("Added force " + forceOnResume * resumeForceMultiplier);
			rb.AddForce(forceOnResume * resumeForceMultiplier, ForceMode2D.Impulse);
			CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.Jumped;
		}
		forceOnResume = Vector2.zero;
	}

	public override void OnLevelReset()
	{
		rb.isKinematic = true;
		transform.position = startPosition;
	}

	public override void OnLevelResetFromCheckpoint()
	{
		rb.isKinematic = true;
		transform.position = LevelCheckpointHandler.lastTriggeredRespawnableCheckpoint.respawn.transform.position;
		forceOnResume = LevelCheckpointHandler.lastTriggeredRespawnableCheckpoint.respawn.restartVector;
	}
}
