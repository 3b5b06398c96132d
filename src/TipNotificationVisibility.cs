/*
 * Shows this object only while the tip manager reports unread tips, rechecked on each service
 * change.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class TipNotificationVisibility : Visibility {
	
	TipManager tipManager;

	protected override IEnumerable AwakeEx ()
	{

		yield return WaitAll(base.AwakeEx(), GetService(out tipManager));
	}
	
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		SetVisible(tipManager.HasUnreadTips());
	}

	
}
