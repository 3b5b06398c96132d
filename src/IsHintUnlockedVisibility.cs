/*
 * Shows or hides its object by whether the bound puzzle has unlocked the hint for the bound tile,
 * re-checked whenever the injected bindings change.
 */
using TordeRel;

public class IsHintUnlockedVisibility : Visibility
{
	[Injected]
	private IBinding<PuzzleTreasure> puzzleBinding;
	[Injected]
	private IBinding<PuzzleTileInfo> puzzleTileInfoBinding;

	protected override System.Collections.IEnumerable AwakeEx()
	{
		return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			GetService(out puzzleBinding),
			GetService(out puzzleTileInfoBinding)
		);
	}

	protected override void OnServiceChanged()
	{
		// If either binding is unbound, the object stays hidden.
		if (!puzzleBinding.IsBound || !puzzleTileInfoBinding.IsBound)
		{
			SetVisible(false);
			return;
		}
		SetVisible(puzzleBinding.Data.IsTileHintUnlocked(puzzleTileInfoBinding.Data.tileId));
	}
}
