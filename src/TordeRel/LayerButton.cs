/*
 * A button that, when clicked while enabled, either restores a layer from its stack or sets the
 * layer to its fixed state, optionally pushing the replaced state onto the stack.
 */
using UnityEngine;
 using System.Collections;
 
using System.Collections.Generic;
namespace TordeRel
{
	public class LayerButton : CSButton
	{
		[SerializeField]
		string layer = string.Empty;
		[SerializeField]
		string state = string.Empty;
		
		LayerManager layerManager;
		
		public bool getLayerFromStack;
		public bool addOldLayerToStack;

				protected override IEnumerable AwakeEx ()
				{

						yield return WaitAll (base.AwakeEx (), GetService<LayerManager> (ref layerManager));

						
				}

				protected override void OnClicked ()
				{

						if (enabled) {
				// In stack mode the serialized state is ignored.
				if (getLayerFromStack) {
					layerManager.SetFromStack(layer);
									
								} else {
										layerManager.Set (layer, state, addOldLayerToStack);
								}
						}

				}
	}
}
