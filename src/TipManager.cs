/*
 * Wraps the tips profile, caching its tip list and signalling its own change on each service
 * change. It adds a tip only when its id is not already stored.
 */
using TordeRel;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TipManager : InitializationBehaviour {
	
	TipsProfile tipsProfile;

	public List<SerializedTip> AllTips { get; private set; }
	
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out tipsProfile));
	}
	
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		AllTips = tipsProfile.GetAllTips();
		SetChanged();
	}
	
	public void AddNewTip(string lokaID, bool showAsNew)
	{
		if(HasTip(lokaID))
			return;
		// The stored flag is the inverse of showAsNew: showAsNew true stores an unread tip.
		tipsProfile.AddNewTip(new SerializedTip(lokaID, !showAsNew));
		Debug.Log("TipManager added new Tip: "+lokaID+" -- read: "+(!showAsNew));
	}
	
	public bool HasTip(string lokaID)
	{
		return tipsProfile.HasTip( lokaID );
	}
	
	public bool HasUnreadTips()
	{
		return tipsProfile.HasUnreadTips();
	}
	
	public void SetAllTipsAsRead()
	{
		// Uses the list cached at the last service change, so tips added since then are not
		// marked.
		for(int i=0; i<AllTips.Count; i++)
		{
			tipsProfile.SetTipRead( AllTips[i] );
		}
	}
}
