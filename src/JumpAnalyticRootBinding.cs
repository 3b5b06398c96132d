using System.Collections;
using TordeRel;

/**
* JumpAnalyticRootBinding
* Attach to any into Awake initialized GameObject to be available all time
*/
public class JumpAnalyticRootBinding : RootBinding<JumpAnalytic>
{
	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();

		// Each Awake provides a fresh JumpAnalytic, so the count starts from its initial value.
		SetImmediate(new JumpAnalytic());
	}
}
