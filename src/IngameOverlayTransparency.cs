/*
 * Fades an in-game overlay while the player character is near the top of the screen. When the
 * Screens layer has a state, service changes restore full opacity and turn fading off; otherwise
 * Update computes the alpha.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class IngameOverlayTransparency : LevelStateListeningInitializationBehaviour {
	private CanvasGroup canvasGroup;
	private CharacterPhysics charPhysics;
	
	private LayerManager layerManager;
	
	private bool fade;
	public float minTransparency = 0.3f;
	
	private float characterMinOffsetFromTop = -1;

	protected override IEnumerable AwakeEx(){
		yield return WaitAll (base.AwakeEx(), GetService (ref layerManager));
			
		charPhysics = FindObjectOfType<CharacterPhysics>();
		canvasGroup = GetComponent<CanvasGroup>();
		// The fade zone is the top quarter of the screen height, in pixels.
		characterMinOffsetFromTop = Screen.height / 4;
	}
	
	protected override void OnServiceChanged (){
		base.OnServiceChanged();
		if(HasChanged(layerManager) && ! string.IsNullOrEmpty(layerManager.GetLayerState("Screens"))){
			this.canvasGroup.alpha = 1;
			fade = false;
		} else {
			fade = true;
		}
	}
	
	private void Update()
	{
		if(fade){
			// The character may not exist yet at awake, so it is searched for on each frame until
			// it is found.
			if(charPhysics == null){
				charPhysics = FindObjectOfType<CharacterPhysics>();
			} else {
				// Converts the character's position into a pixel distance from the top edge of the
				// screen.
				float screenY = Screen.height - Camera.main.WorldToScreenPoint(charPhysics.transform.position).y;
				if(screenY < characterMinOffsetFromTop){
					// With a screen height of 800, the zone is 200; at a distance of 100, t is
					// 0.5, so the alpha is halfway between 1 and minTransparency.
					this.canvasGroup.alpha = Mathf.Lerp(1, this.minTransparency, (characterMinOffsetFromTop - screenY) / characterMinOffsetFromTop);
				} else {
					this.canvasGroup.alpha = 1;
				}
			}	
		}
	}
}
