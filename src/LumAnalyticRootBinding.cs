using System.Collections;
using TordeRel;
using GundalfProtoBufModel;


/**
 * LumAnalyticRootBinding
 * Attach to any into Awake initialized GameObject to be available all time
 */
public class LumAnalyticRootBinding : RootBinding<JelliesAnalytic>
{
	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();

		// Each Awake provides a fresh JelliesAnalytic instance for the lums text to read.
		SetImmediate(new JelliesAnalytic());
	}
}
