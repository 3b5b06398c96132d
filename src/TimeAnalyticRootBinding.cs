using System.Collections;
using TordeRel;
using GundalfProtoBufModel;


/**
 * TimeAnalyticRootBinding
 * Attach to any into Awake initialized GameObject to be available all time
 */
public class TimeAnalyticRootBinding : RootBinding<TimeAnalytic>
{
	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();

		// Each Awake provides a fresh TimeAnalytic instance, so timing starts anew.
		SetImmediate(new TimeAnalytic());
	}
}
