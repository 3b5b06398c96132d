/*
 * Base for conditions that unlock pro tips. It waits for cloud storage to sync, then for its own
 * base setup and the tip manager. Each time a service changes and the condition holds, it reports
 * itself to that manager.
 */
using System.Collections;
using TordeRel;
using TordeRel.CloudStorage;
using UnityEngine.SceneManagement;

public abstract class AProTipRequirement : InitializationBehaviour
{
	private ProTipManager proTipManager;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitForServiceSync<CloudStorage>();
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref proTipManager));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		if (isRequirementMet())
			proTipManager.RequirementMet(this);
	}

	public abstract bool isRequirementMet();
}
