/*
 * Base for objects that vanish. It gathers character physics and the switch system, waits for each
 * child collider creator to sync, then collects every child Collider2D, and registers for a named
 * switch whose on/off value becomes the visibility. On level reset, visibility returns to
 * initialVisibility. Each write goes through IsVisible, which calls SetChanged so listeners can
 * react.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

[SerializeWithLevel]
public abstract class VanishingObject : LevelStateListeningInitializationBehaviour
{
		[Tooltip ("Sets the object to visible again when switch is pressed. empty if no reset!")]
		[SerializeFieldWithLevel (SerializeLevel.Level.Editor)]
		public SwitchSystem.SwitchName resetOnSwitchWithName;

		protected List<Collider2D> colls;
		protected CharacterPhysics charPhysics;
		protected SwitchSystem switchSystem;

		[Tooltip ("Visibility-State from Object. when the state changes SetChanged() gets called")]
		[SerializeFieldWithLevel (SerializeLevel.Level.Runtime)]
		[SerializeField]
		private bool initialVisibility = true;

		private bool _visible;

		public bool IsVisible {
				get {
						return this._visible;
				}
				// Calls SetChanged even when the value is unchanged.
				protected set {
						this._visible = value;
						SetChanged ();
				}
		}

		protected override IEnumerable AwakeEx ()
		{

				yield return WaitAll (base.AwakeEx (), GetService<CharacterPhysics> (ref charPhysics), GetService<SwitchSystem> (ref switchSystem));
				
				IColliderCreator[] colliderCreators = this.GetComponentsInChildren<IColliderCreator>(true);
				for (int i = 0; i < colliderCreators.Length; i++) {
						// colls is collected only after every creator has synced, so it reflects
						// their results.
						yield return WaitForServiceSync((SyncInitializationBehaviour)colliderCreators[i]);
				}
				
				colls = GetComponentsInChildren<Collider2D> (true).ToList ();
				
				switchSystem.RegisterOnSwitch (resetOnSwitchWithName, OnSwitch);

		}

		private void OnSwitch (bool on)
		{
				IsVisible = on;
		}

		public override void OnLevelReset ()
		{
				base.OnLevelReset ();
				IsVisible = initialVisibility;
		}

}
