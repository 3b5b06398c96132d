/*
 * Shows this object when a relevant trophy of the selected level has one of the listed types, and
 * hides it when no level is selected.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;

public class IsTrophyInfoNeededForRun : Visibility
{
	private SelectedLevelBinding levelInfo;
	
	public List<ATrophy.TrophyType> trophyTypes;
	
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService (ref levelInfo));
	}
	
	protected override void OnServiceChanged ()
	{
		base.OnServiceChanged();
		
		if(levelInfo.Data == null){
			SetVisible(false);
			return;
		}
		
		// After a special trophy unlocks at level start, only the last trophy counts; otherwise,
		// the first three trophies are checked.
		if(levelInfo.Data.WasSpecialTrophyUnlockedOnLevelstart()){
			SetVisible(trophyTypes.Contains(levelInfo.Data.trophies.Last().getTrophyType()));
		} else {
			SetVisible(levelInfo.Data.trophies.Take(3).ToList().Exists(x => trophyTypes.Contains(x.getTrophyType())));
		}
	}
}
