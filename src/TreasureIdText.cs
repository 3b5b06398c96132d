/*
 * Renders the bound treasure's id as text, optionally prefixed by a localized title.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class TreasureIdText : UIText<IBinding<Treasure>>
{
	public bool withTitle = true;
	private Localizer localizer;

	GarbageFreeStringBuilder sb = new GarbageFreeStringBuilder(16);

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref localizer));
	}

	protected override string GetText(IBinding<Treasure> service)
	{
		// The builder is reused, so it is cleared first; with withTitle true, a title "Treasure"
		// and id 12 give "Treasure 12".
		sb.Length = 0;
		if (withTitle)
		{
			sb.Append(localizer.Text("LC_Treasure"));
			sb.Append(" ");
		}
		// Expects service.Data to be non-null.
		sb.Append(service.Data.treasureId);
		return sb.ToString();
	}
}
