/*
 * Shows its object when any listed layer matches its listed condition, rechecking whenever a
 * service changes and on enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TordeRel
{
	public class LayerVisibility : Visibility
	{
		/// <summary>
		/// An entry with state "Auto" takes the GameObject's name in AwakeEx; "NotNull" means the
		/// layer is not at the empty state.
		/// </summary>
		[SerializeField]
		private List<LayerState> layersOR = new List<LayerState> (){
			new LayerState(string.Empty, autoState)
		};

		const string autoState = "Auto";
		const string notNullState = "NotNull";

		LayerManager layerManager;


				protected override IEnumerable AwakeEx ()
				{

						layersOR.ForEach (x => {
								if (x.state == autoState) {
										x.state = gameObject.name;
								}
						});

						yield return WaitAll (base.AwakeEx (), GetService<LayerManager> (ref layerManager));

				}

		protected override void OnDisableEx ()
		{

			base.OnDisableEx ();
		}

		protected override void OnEnableEx ()
		{
			IsVisible = null;
			base.OnEnableEx ();
			CheckNewVisibility ();
		}


		protected override void OnServiceChanged ()
		{
			base.OnServiceChanged ();

			CheckNewVisibility ();
		}

		void CheckNewVisibility ()
		{

			var newVisVal = false;
			
			layersOR.ForEach (x => {
				// Once an entry matches, later entries are skipped, giving OR semantics; an empty
				// list hides the object.
				if (!newVisVal) {

					if (x.state == notNullState) {
						newVisVal = !(layerManager.IsSet (x.layer));

					} else {
						
						newVisVal = layerManager.IsSet (x.layer, x.state);
					}

				}
			});

			SetVisible (newVisVal);


		}


	}


}
