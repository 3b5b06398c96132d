/*
 * Fills this object's TextMeshPro label with a localized puzzle header for the bound puzzle,
 * rebuilding it on every service change.
 */
using System.Collections;
using TordeRel;
using TMPro;
using UnityEngine;

public class PuzzleNameSetter : InitializationBehaviour
{
    IBinding<PuzzleTreasure> binding;
    Localizer localizer;

    TextMeshProUGUI text;


    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref binding), GetService(ref localizer));

        text = GetComponent<TextMeshProUGUI>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (binding.Data == null) return;

        // For example, a header of "Puzzle {number}" with puzzleId 7 becomes "Puzzle 7"; text
        // without the placeholder is shown unchanged.
        text.text = localizer.Text("LC_PuzzleHeader").Replace("{number}", binding.Data.puzzleId.ToString());
    }
}
