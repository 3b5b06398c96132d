/*
 * Builds the hint text for the bound puzzle tile from its tileLocation string. The placeholders
 * {Level}, {MapChest}, {MiniGame}, {Treasure} and {PlayerLevel} are replaced with the Localizer
 * service's texts for the matching LC_ keys.
 */
using System;
using System.Collections;
using TordeRel;

public class PuzzleHintTextSetter : UIText<IBinding<PuzzleTileInfo>>
{
    Localizer localizer;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(),
            GetService(out localizer));
    }

    protected override string GetText(IBinding<PuzzleTileInfo> service)
    {
        // A missing tile or a missing location both give an empty string, so nothing is
        // dereferenced.
        if(service.Data==null)
        {
            return String.Empty;
        }
        string locationText = service.Data.tileLocation;
        if(locationText == null)
        {
            return String.Empty;
        }
        // Each Replace substitutes every occurrence in turn, and braces not in this list stay in
        // the text as written.
        locationText=locationText.Replace("{Level}", localizer.Text("LC_Level"));
        locationText=locationText.Replace("{MapChest}", localizer.Text("LC_MapChest"));
        locationText=locationText.Replace("{MiniGame}", localizer.Text("LC_MiniGame"));
        locationText=locationText.Replace("{Treasure}", localizer.Text("LC_Treasure"));
        locationText=locationText.Replace("{PlayerLevel}", localizer.Text("LC_PlayerLevel"));
        return locationText;
    }
}
