/*
 * Shows this object when the bound puzzle has the bound tile marked as found.
 */
using System.Collections;
using TordeRel;

public class PuzzleTileUnlockedVisibility : Visibility
{
	private IBinding<PuzzleTreasure> binding;
	private IBinding<PuzzleTileInfo> tileBinding;

	protected override IEnumerable AwakeEx()
	{
        yield return WaitAll(base.AwakeEx(), GetService(ref binding), GetService(ref tileBinding));
    }

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		// Only a change of the puzzle binding triggers re-evaluation; a change of the tile binding
		// alone does not.
		if (HasChanged(binding))
		{
			SetVisible(binding.Data != null && tileBinding.Data != null && binding.Data.IsPuzzleTileFound(tileBinding.Data.tileId));
		}
	}
}
