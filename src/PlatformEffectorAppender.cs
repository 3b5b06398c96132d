/*
 * Turns every non-trigger Collider2D under this object, inactive ones included, into a one-way
 * platform by adding a PlatformEffector2D. It first waits for child IColliderCreator components,
 * so that generated colliders exist. A child named "_C" also gets switch-driven visibility through
 * a VisibilityDelayer.
 */
using System.Collections;
using System.Linq;
using TordeRel;
using UnityEngine;

public class PlatformEffectorAppender : InitializationBehaviour
{
	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();

		var pendants = GetComponentsInChildren<IColliderCreator>(true);
		for (int i = 0; i < pendants.Length; i++)
		{
			yield return WaitForServiceSync(pendants[i]);
		}

		var colider = transform.FindChild("_C");
		if (colider != null)
		{
			using (Initializer.Lock())
			{
				var sw = colider.gameObject.AddComponent<IsSwitchOnVisibility>();
				sw.switchName = SwitchSystem.SwitchName.IOFF1;
				sw.visibleWhenSwitchOff = true;
				var del = colider.gameObject.AddComponent<VisibilityDelayer>();
				del.delay = 0.1f;
				sw.servicesToWaitForBeforeEmerging.Add(new Visibility.SyncIniResetSruct { behaviour = del, resetAndStart = true });
			}
		}

		var colls = GetComponentsInChildren<Collider2D>(true).ToList();
		colls.ForEach(x => makeEffected(x));
	}

	private void makeEffected(Collider2D collider)
	{
		if (collider.isTrigger)
			return;
		collider.usedByEffector = true;
		var eff = collider.gameObject.AddComponent<PlatformEffector2D>();
		eff.sideArc = 0;
		// Only contacts within a 130 degree arc around the effector's up direction collide, so
		// bodies pass through from below and the sides.
		eff.surfaceArc = 130;
		eff.useColliderMask = false;
	}
}
