/*
 * Makes a platform vanish after the character stays connected to one of its colliders for
 * vanishingTime seconds during play. Leaving resets the timer, and a fill image shows the fraction
 * of time remaining.
 */
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

[SerializeWithLevel]
public class VanishingObjectTime : VanishingObject
{
    [SerializeFieldWithLevel(SerializeLevel.Level.Both)]
    public float vanishingTime = 1f;
    private float curTime;
    public Image fillImage;

		public override void OnLevelReset ()
		{
				base.OnLevelReset ();

				curTime = vanishingTime;
                fillImage.fillAmount = curTime / vanishingTime;
		}

		private void Update ()
		{
				if (levelStateManager.State == LevelStateManager.LevelState.Playing) {

						bool charConnectedToPlattform = false;

						for (int i = 0; i < colls.Count; i++) {
				
								var x = colls [i];

								if (charPhysics.ConnectedTo != null && charPhysics.ConnectedTo.Value.incomingCollider == x) {
										charConnectedToPlattform = true;
										break;
								}
						}

						// Counts down by frame time. For example, vanishingTime 1 at 0.02 s per
						// frame reaches 0 after 50 frames; curTime is then clamped to 0 and the
						// object is hidden.
						if ((charPhysics.ConnectedTo != null) && charConnectedToPlattform == true) {
                                curTime -= Time.deltaTime;
                                fillImage.fillAmount = curTime / vanishingTime;

                                if (curTime <= 0) {
										curTime = 0;
										IsVisible = false;

								}
						} else {
								curTime = vanishingTime;
                                fillImage.fillAmount = curTime / vanishingTime;
						}
				}
		}

        
}
