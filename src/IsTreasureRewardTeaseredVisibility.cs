/*
 * Shows this object only while the bound treasure exists and has rewardTeasered set, rechecked
 * whenever a watched service changes.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class IsTreasureRewardTeaseredVisibility : Visibility {

	IBinding<Treasure> treasureRootBinding;
	
	protected override IEnumerable AwakeEx ()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out treasureRootBinding));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		SetVisible(treasureRootBinding.Data!=null && treasureRootBinding.Data.rewardTeasered);
	}

}
