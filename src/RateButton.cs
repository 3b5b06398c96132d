/*
 * On click, records in the statistics profile that rating was chosen, which stops Rating from
 * offering its window again, then opens the app review.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class RateButton : CSButton 
{	
	private StatisticsProfile statisticsProfile;
	
	protected override IEnumerable AwakeEx()
	{		
		return InitializationBehaviour.WaitAll( base.AwakeEx(), GetService( out statisticsProfile ) );
	}
	
	protected override void OnClicked()
	{
		statisticsProfile.ratingButtonClicked = true;
		
		AppStoreLink.ReviewApp();
	}
}
