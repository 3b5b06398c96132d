/// <summary>
/// Treats the pro-tip requirement as met once any puzzle treasure in TreasureManager reports
/// IsUnlocked, stopping at the first match.
/// </summary>
public class PuzzleTileUnlockedProTipRequirement : AProTipRequirement
{
	private TreasureManager treasureManager;
	
	protected override System.Collections.IEnumerable AwakeEx()
	{
		yield return TordeRel.InitializationBehaviour.WaitAll( base.AwakeEx(), GetService(out treasureManager));
	}
	
	public override bool isRequirementMet()
	{
		for (int i = 0; i < treasureManager.puzzleTreasures.Count; i++)
		{
			if (treasureManager.puzzleTreasures[i].IsUnlocked())
			{
				return true;
			}
		}
		return false;
	}
}
