using System.Collections;
using System.Collections.Generic;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

namespace TordeRel
{
	/// <summary>
	/// Shows or hides the children of its GameObject; the object itself stays active, so a
	/// visibility can keep polling. An EmergeVisibilityAnimator or VanishVisibilityAnimator on the
	/// same object plays when it shows or hides.
	/// </summary>
	public class Visibility : InitializationBehaviour
	{
		public struct SyncIniResetSruct
		{
			public SyncInitializationBehaviour behaviour;
			public bool resetAndStart;
		}

		/// <summary>
		/// Flips every value given to SetVisible.
		/// </summary>
		public bool invert;

		/// <summary>
		/// Synced (and first restarted where resetAndStart is set) before the object emerges.
		/// </summary>
		public List<SyncIniResetSruct> servicesToWaitForBeforeEmerging = new List<SyncIniResetSruct>();

		CoroutineEx change;

		protected bool? IsVisible { get; set; }

		/// <summary>
		/// Applies the value unless it is the one already set; null leaves the children as they are.
		/// </summary>
		protected void SetVisible(bool? value)
		{
			if (value.HasValue && invert) value = !value.Value;
			if (IsVisible == value) return;
			IsVisible = value;
			if (!value.HasValue) return;
			if (change != null) change.Stop();
			// Nothing animates on an inactive object, so its children are set at once.
			if (!gameObject.activeInHierarchy) SetChildrenActive(value.Value);
			else change = StartCoroutine(value.Value ? Emerge() : Vanish());
		}

		IEnumerable Emerge()
		{
			foreach (var s in servicesToWaitForBeforeEmerging)
				if (s.resetAndStart)
				{
					s.behaviour.InterruptAndResetSyncronization();
					s.behaviour.StartSyncronization();
				}
			foreach (var s in servicesToWaitForBeforeEmerging) yield return WaitForServiceSync(s.behaviour);
			SetChildrenActive(true);
			var emerge = GetComponent<EmergeVisibilityAnimator>();
			if (emerge != null && emerge.isActiveAndEnabled) emerge.StartAnimation();
		}

		IEnumerable Vanish()
		{
			var vanish = GetComponent<VanishVisibilityAnimator>();
			if (vanish != null && vanish.isActiveAndEnabled && vanish.controller != null)
			{
				vanish.StartAnimation();
				yield return WaitForServiceSync(vanish);
			}
			SetChildrenActive(false);
		}

		void SetChildrenActive(bool active)
		{
			foreach (Transform child in transform) child.gameObject.SetActive(active);
		}
	}
}
