/*
 * Keeps the pool of pro tips currently available and hands them out. Tips without a requirement
 * enter the pool at initialization, and the others enter when their requirement calls
 * RequirementMet. Every tip added to the pool is also registered with the tip manager.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class ProTipManager : InitializationBehaviour
{
	public List<ProTip> proTips = new List<ProTip>();

	private string lastTip;

	private List<ProTip> possibleProTips = new List<ProTip>();

	private TipManager tipManager;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref tipManager));

		// This has to follow the wait, because AddProTip calls tipManager.
		AddProTips(proTips.FindAll((ProTip y) => y.requirement == null));
	}

	public string GetTip(bool random)
	{
		// When random is false, the last tip given is repeated; a new draw happens only when
		// random is true or no tip has been given yet.
		if (!random && !string.IsNullOrEmpty(lastTip))
		{
			return lastTip;
		}
		ProTip proTip = EnumerableHelper.TakeRandomOrDefault(possibleProTips);
		// If the draw gives null, an empty string is returned and lastTip keeps its old value.
		if (proTip != null)
		{
			lastTip = proTip.proTipString;
			return lastTip;
		}
		return string.Empty;
	}

	private void AddProTips(List<ProTip> tips)
	{
		for (int i = 0; i < tips.Count; i++)
		{
			AddProTip(tips[i]);
		}
	}

	private void AddProTip(ProTip tip)
	{
		possibleProTips.Add(tip);
		tipManager.AddNewTip(tip.proTipString, tip.showInNotifications);
	}

	public void RequirementMet(AProTipRequirement requirement)
	{
		// Requirements are matched by reference, so only tips pointing at this exact component are
		// added.
		AddProTips(proTips.FindAll((ProTip y) => y.requirement == requirement));
	}
}
