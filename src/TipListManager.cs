/*
 * Waits for the TipManager service, then rebuilds the list only when that service reports a
 * change, so other service changes leave the views alone. createdTips holds only the views made
 * here, so a rebuild destroys them and keeps any other children.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

/// <summary>
/// Builds one view per tip of the TipManager, bound through its TipRootBinding and showing the
/// tip's text; the tips count as read once the list is closed.
/// </summary>
public class TipListManager : InitializationBehaviour
{
    public GameObject tipPrefab;
    readonly List<GameObject> createdTips = new List<GameObject>();

    TipManager tipManager;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(out tipManager));
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        if (HasChanged(tipManager))
        {
            RecreateTips();
        }
    }

    protected override void OnDisableEx()
    {
        // Skipped if the object is disabled before initialization finished, when tipManager may
        // not be set yet.
        if (InitializationFinished)
        {
            tipManager.SetAllTipsAsRead();
        }
        base.OnDisableEx();
    }

    public void RecreateTips()
    {
        for (int i = 0; i < createdTips.Count; i++)
        {
            Destroy(createdTips[i]);
        }
        createdTips.Clear();

        foreach (SerializedTip tip in tipManager.AllTips)
        {
            using (Initializer.Lock())
            {
                GameObject newTip = tipPrefab.Instantiate(transform, name: tip.lokaID, activationType: ActivationType.Active);
                // SetImmediate hands the tip to the new view even though that view's own
                // initialization has not finished yet.
                newTip.GetComponent<TipRootBinding>().SetImmediate(tip);
                // The true argument also finds the text when it sits under an inactive child of
                // the prefab.
                newTip.GetComponentInChildren<LocalizedText>(true).key = tip.lokaID;
                createdTips.Add(newTip);
            }
        }
    }
}
