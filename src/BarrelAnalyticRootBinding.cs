using System.Collections;
using TordeRel;


/**
 * BarrelAnalyticRootBinding
 * Attach to any into Awake initialized GameObject to be available all time
 */
public class BarrelAnalyticRootBinding : RootBinding<BarrelAnalytic>
{
	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();

		// Each Awake provides a fresh BarrelAnalytic with no carried-over counts.
		SetImmediate(new BarrelAnalytic());
	}
}
