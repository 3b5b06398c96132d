/*
 * Ends a level when the character's collider enters this trigger during play. It may queue the
 * next level and record the finished target, then tells the level state manager the finish was
 * reached and switches the character to its finish animation. A spring joint pulls the character's
 * rigidbody in, and a finish effect spawns after a delay. A level reset undoes the joint link and
 * the rotation freeze, removes the spawned effect and stops a pending spawn.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class Finish : LevelStateListeningInitializationBehaviour
{
	public GameObject finishEffect;
	private GameObject instantiatedFinishEffect;
	private TordeRel.Coroutines.CustomCoroutines.CoroutineEx instantiateFinishEffectCo;
	public float finishEffectDelay = 3f;

	IBinding<LevelTargetInfo> levelBinding;
	LevelPackages levelPackages;
	Rating rating;


	SpringJoint2D joint;
	CharacterPhysics charPhysics;
	
	[SerializeField]
	private GameObject editorMarker;
	
	protected override IEnumerable AwakeEx ()
	{
		Poolable.Preload (finishEffect);

		editorMarker.SetActive (false);
		#region Service Locators
		yield return WaitForServiceAlive<CharacterPhysics> (null);
		#endregion

		yield return InitializationBehaviour.WaitAll(base.AwakeEx (), 
			GetService<CharacterPhysics>(x => charPhysics = x), 
			GetService<LevelPackages>(x => levelPackages = x), 
			GetService<IBinding<LevelTargetInfo>>(x => levelBinding = x),  
			GetService<Rating>(x => rating = x));
		joint = GetComponent<SpringJoint2D> ();
	}

	protected void OnTriggerEnter2D (Collider2D coll)
	{
		// Contacts outside the Playing state do nothing.
		if (levelStateManager.State != LevelStateManager.LevelState.Playing)
			return;

		if (coll.gameObject.layer == LayerMask.NameToLayer ("Character")) {
			FinReached ();
			AudioController.Play ("finish_portal", transform);
		}
	}

	public override void OnLevelReset ()
	{
		base.OnLevelReset ();

		joint.connectedBody = null;
		charPhysics.RigidBody2D.freezeRotation = false;

		// A reset before the delay ends stops the pending spawn, so no effect appears in the reset
		// level.
		if (instantiatedFinishEffect != null)
			DestroyImmediate (instantiatedFinishEffect);

		if (instantiateFinishEffectCo != null) {
			instantiateFinishEffectCo.Stop ();
			instantiateFinishEffectCo = null;
		}
	}

	public void FinReached ()
	{
		var currentTarget = levelBinding.Data;
		// The next level is queued and the rating updated only the first time this target is
		// finished; a null target or one already done skips both.
		if (currentTarget != null && currentTarget.IsTargetDone () == false) {
			levelPackages.SelectedLevelPackage.SelectNextLevelOnNextSceneLoad ();
			rating.lastNewlyFinishedLevel = currentTarget;
		}

		levelStateManager.FinishReached ();

		CharacterIngameAnimationStateMachine.State = CharacterIngameAnimationStateMachine.CharacterVisibilityState.FinishAnim;

		// Linking the joint at a near-zero distance, with auto-configure off so Unity keeps that
		// distance, draws the body onto this object; rotation is frozen while it is held.
		joint.connectedBody = charPhysics.RigidBody2D;
		joint.distance = 0.005f;
		joint.autoConfigureDistance = false;
		charPhysics.RigidBody2D.freezeRotation = true;
		instantiateFinishEffectCo = StartCoroutine (spawnEffect (finishEffect));
	}

	public IEnumerable spawnEffect (GameObject go)
	{
		if (finishEffect != null) {
			yield return new WaitForSeconds (finishEffectDelay);
			instantiatedFinishEffect = GameObjectHelper.Instantiate (go, null, transform.position);
			// Clearing the field once the effect exists leaves a later reset only the instance to
			// destroy.
			instantiateFinishEffectCo = null;
		}
	}
}
