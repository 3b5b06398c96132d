/*
 * Shows this object only for puzzle treasures whose puzzle id is in the inspector list, hiding it
 * otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class PuzzleTreasureTileLocationsVisibility : Visibility
{
	public List<int> visibleOnPuzzleIds = new List<int>();
	private IBinding<Treasure> treasureBinding;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref treasureBinding));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		// Recomputed on every service change; non-puzzle or missing treasures always hide it.
		if (treasureBinding.Data != null && treasureBinding.Data.treasureType == Treasure.TreasureType.Puzzle)
		{
			// The treasureType check guards this cast.
			PuzzleTreasure puzzleTreasure = treasureBinding.Data as PuzzleTreasure;
			// An empty list hides the object for every puzzle.
			SetVisible(visibleOnPuzzleIds.Contains(puzzleTreasure.puzzleId));
		}
		else
		{
			SetVisible(false);
		}
	}
}
