/*
 * Mirrors a VanishingObject's IsVisible onto this visibility component, updating only when that
 * object reports a change.
 */
using System.Collections;

public class VanishingObjectVisibility : TordeRel.Visibility
{
		private VanishingObject vObj;

		protected override IEnumerable AwakeEx ()
		{

				yield return WaitAll ( base.AwakeEx (), GetService<VanishingObject> (ref vObj));
		}
		
		protected override void OnServiceChanged ()
		{
				base.OnServiceChanged ();

				if (HasChanged (vObj)) {
						SetVisible (vObj.IsVisible);
				}
		}
}
