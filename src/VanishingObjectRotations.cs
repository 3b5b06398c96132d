/*
 * Makes a platform vanish after a counted number of passes. While the character is connected to
 * one of the object's colliders, the object's own Collider2D is enabled, and each time the
 * character collider enters that trigger one pass is subtracted; at zero the object is hidden.
 * Disconnecting or a level reset restores the count, disables the counter collider and refills the
 * image.
 */
using System.Collections;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

[SerializeWithLevel]
public class VanishingObjectRotations : VanishingObject
{

		private int curRotations;
		[SerializeFieldWithLevel (SerializeLevel.Level.Both)]
		public int vanishingRotations = 20;
        private Collider2D counterCollider;
        public Image fillImage;

		protected override IEnumerable AwakeEx ()
		{

				yield return base.AwakeEx ();
                counterCollider = GetComponent<Collider2D>();
		}

		public override void OnLevelReset ()
		{
				base.OnLevelReset ();

				curRotations = vanishingRotations;
                // The float cast avoids integer division: 5 left of 20 gives 0.25, not 0.
                fillImage.fillAmount = (float) curRotations / vanishingRotations;
                counterCollider.enabled = false;
		}

		private void Update ()
		{
				if (levelStateManager.State == LevelStateManager.LevelState.Playing) {

						if (charPhysics.ConnectedTo != null && colls.Exists (x => charPhysics.ConnectedTo.Value.incomingCollider == x)) {
                                counterCollider.enabled = true;
                                fillImage.fillAmount = (float) curRotations / vanishingRotations;
						} else {
                                counterCollider.enabled = false;
								curRotations = vanishingRotations;
                                fillImage.fillAmount = (float) curRotations / vanishingRotations;
						}
				}
		}

		void OnTriggerEnter2D (Collider2D coll)
		{

				if (coll == charPhysics.characterCollider) {

						curRotations--;
				
						if (curRotations <= 0) {
								IsVisible = false;
						}
				}
		}

}
