/*
 * Plays positional sound effects for the character's collisions. Once every collision handler
 * service is resolved, each handler's OnAction event is routed to one method, which looks up the
 * configured entry for the reported surface and action. Each inspector entry pairs a surface type
 * and action with a sound name and volume, and plays that sound at the collision point.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class CharacterSoundManager : InitializationBehaviour {
	/// <summary>
	/// Searched in list order, so for a given surface and action only the first matching entry ever
	/// plays.
	/// </summary>
	public List<SoundSurfaceObject> soundSurface = new List<SoundSurfaceObject>();
	LethalCollisionHandler lethalHandler;
	BarrelCollisionHandler barrelHandler;
	InstantBarrelCollisionHandler instantBarrelHandler;
	StickyObjectCollisionHandler stickyHandler;
	BouncyCollisionHandler bouncyHandler;
	NormalCollisionHandler normalHandler;
	WallCollisionHandler wallHandler;

	protected override IEnumerable AwakeEx () {
		yield return WaitAll(
			base.AwakeEx(),
			GetService(out lethalHandler),
			GetService(out barrelHandler),
			GetService(out instantBarrelHandler, "InstantBarrelCollisionHandler"),
			GetService(out stickyHandler),
			GetService(out bouncyHandler),
			GetService(out normalHandler, "NormalCollisionHandler"),
			GetService(out wallHandler)
		);

		// Subscriptions run only after WaitAll, once the handler services have been fetched.
		lethalHandler.OnAction += this.OnAction;
		barrelHandler.OnAction += this.OnAction;
		instantBarrelHandler.OnAction += this.OnAction;
		stickyHandler.OnAction += this.OnAction;
		bouncyHandler.OnAction += this.OnAction;
		normalHandler.OnAction += this.OnAction;
		wallHandler.OnAction += OnAction;

		var audioController = SingletonMonoBehaviour<AudioController>.Instance;
	}

	void OnAction(AbstractCollisionHandler.SurfaceType surface, AbstractCollisionHandler.SurfaceAction action, CollisionInfo collisionInfo, float impactStrength) {
		SoundSurfaceObject find = null;
		for (int i = 0; i < soundSurface.Count; i++) {
			var s = soundSurface[i];
			if (s.surface == surface && s.action == action ) {
				find = s;
				break;
			}
		}
		// No matching entry means the collision stays silent.
		if ( find != null ) { 
			find.ActionCall(collisionInfo, transform.position, impactStrength);
		}
	}
}

[System.Serializable]
public class SoundSurfaceObject {

	public AbstractCollisionHandler.SurfaceType surface;
	public AbstractCollisionHandler.SurfaceAction action;
	public string soundName;
	[Range(0f, 1f)]
	public float volume = 1f;

	internal void ActionCall(CollisionInfo collInfo, Vector3 characterPos, float impactStrength) {
		// A null or empty sound name mutes the entry.
		if ( !string.IsNullOrEmpty( soundName ) ) {
			AudioController.Play( soundName , collInfo.position, null, volume);
		}
	}
}
