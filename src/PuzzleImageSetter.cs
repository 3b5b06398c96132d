/*
 * Puts the selected puzzle's sprite on this object's Image each time the injected puzzle binding
 * signals a service change.
 */
using System.Collections;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class PuzzleImageSetter : InitializationBehaviour
{
    IBinding<PuzzleTreasure> binding;

    Image image;


    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref binding));

        image = GetComponent<Image>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // With no puzzle selected, the previous sprite stays shown.
        if (binding.Data == null) return;

        image.sprite = binding.Data.puzzleSprite;
    }
}
