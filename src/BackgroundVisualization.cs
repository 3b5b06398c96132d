/*
 * Enables every child renderer, inactive ones included, only while the Background service is
 * visible, applying its current state after startup and then following its VisibilityChanged event
 * until destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

public class BackgroundVisualization : InitializationBehaviour
{
    private Background background;
    private Renderer[] renderers;

    protected override IEnumerable AwakeEx()
    {
        renderers = GetComponentsInChildren<Renderer>(true);
        yield return WaitAll(base.AwakeEx(), GetService(ref background));

        // Syncs the renderers now, since the handler otherwise runs only when the event fires.
        OnVisibilityChanged(background.isVisible);
        background.VisibilityChanged += OnVisibilityChanged;
    }

    protected override void OnDestroyEx()
    {
        if (background != null)
        {
            background.VisibilityChanged -= OnVisibilityChanged;
        }

        base.OnDestroyEx();
    }

    private void OnVisibilityChanged(bool isVisible)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = isVisible;
        }
    }
}
