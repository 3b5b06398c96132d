/*
 * Drives an Image's fill from the bound treasure's completion percent whenever its service
 * changes.
 */
using UnityEngine;
using System.Collections;
using TordeRel;
using UnityEngine.UI;

public class TreasureCompletionPercentImageFillRate : InitializationBehaviour {
	IBinding<Treasure> treasureBinding;
	
	Image image;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx (), GetService(out treasureBinding));

		image = GetComponent<Image>( );
	}

	protected override void OnServiceChanged() 
	{
		base.OnServiceChanged ();
		// Percent 0..100 maps to fill 0..1, e.g. 75 gives 0.75.
		image.fillAmount = treasureBinding.Data.GetCompletionPercent( ) / 100f;
	}
}
