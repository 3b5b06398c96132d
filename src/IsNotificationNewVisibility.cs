/*
 * Shows this object only while the bound tip exists and is unread; a missing tip hides it.
 */
using System.Collections;
using TordeRel;

public class IsNotificationNewVisibility: Visibility
{
	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref tipBinding));
	}
	
	private IBinding<SerializedTip> tipBinding;
	
	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		
		SetVisible(tipBinding.Data != null && !tipBinding.Data.read);
	}
}
