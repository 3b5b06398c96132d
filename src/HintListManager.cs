/*
 * Keeps one hint object for each tile of the bound PuzzleTreasure. On a service change with data
 * present, RecreateHints destroys every hint made before and instantiates hintPrefab again under
 * this transform, once per tile. Each new hint is given its tile index through its
 * PuzzleTileInfoBindingByTileIdOfSelected component.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

public class HintListManager : InitializationBehaviour
{
    public GameObject hintPrefab;
    public List<GameObject> createdHints=new List<GameObject>();

    IBinding<PuzzleTreasure> puzzleBinding;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(),
            GetService(out puzzleBinding));
    }
    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if(puzzleBinding.Data!=null)
        {
            RecreateHints();
        }
    }

    public void RecreateHints()
    {
        for(int i = 0 ; i<createdHints.Count ; i++)
        {
            // Entries may already have been destroyed elsewhere, and Unity's overloaded null check
            // skips those.
            if(createdHints[i]==null)
            {
                continue;
            }
            Destroy(createdHints[i]);
        }
        createdHints.Clear();

        for(int i = 0 ; i<puzzleBinding.Data.tiles.Length ; i++)
        {
            using(Initializer.Lock())
            {
                GameObject newHint = hintPrefab.Instantiate(transform,
                    activationType: ActivationType.Active);
                // The loop index becomes the hint's id, so a puzzle with 9 tiles gets hints
                // numbered 0 to 8 in child order.
                newHint.GetComponent<PuzzleTileInfoBindingByTileIdOfSelected>().id=i;
                createdHints.Add(newHint);
            }
        }
    }
}
