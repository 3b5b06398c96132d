/*
 * Returns the bound treasure's completion text, like "3/6", for display.
 */
using UnityEngine;
using TordeRel;

public class TreasureCompletionRequirementText : UIText<IBinding<Treasure>>
{
	protected override string GetText(IBinding<Treasure> service) 
	{
		return service.Data.GetCompletionText();
	}
}
