/*
 * Shows this object only while the selected puzzle's size equals the size chosen in the inspector.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class PuzzleSizeVisibility : Visibility
{
	public PuzzleTreasure.PuzzleSize size;

	[Injected]
	private IBinding<PuzzleTreasure> selectedPuzzleBinding;


	protected override IEnumerable AwakeEx()
	{
	    yield return WaitAll(base.AwakeEx(), GetService(ref selectedPuzzleBinding));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
        
		if (HasChanged(selectedPuzzleBinding))
		{
			// A cleared selection hides the object rather than leaving its last state.
			SetVisible(selectedPuzzleBinding.Data != null && selectedPuzzleBinding.Data.size == size);
		}
	}
}
