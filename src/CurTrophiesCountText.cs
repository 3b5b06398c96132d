/*
 * Shows in a TextMeshPro label the total number of collected trophies of the classes set in the
 * inspector. The label is refreshed whenever the trophy manager service changes once
 * initialization has fetched it.
 */
using TordeRel;
using System.Collections;
using TMPro;
using UnityEngine;

public class CurTrophiesCountText : InitializationBehaviour
{
    private TrophyManager manager;
    TMPro.TextMeshProUGUI text;
    /// <summary>
    /// Holds one entry by default, and the inspector can replace it with any set of classes to sum
    /// over.
    /// </summary>
    public ATrophy.TrophyClass[] classes = new ATrophy.TrophyClass[1];
    StringFormatter stringFormatter = new StringFormatter(64);

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out manager)
        );

        text = GetComponent<TMPro.TextMeshProUGUI>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(manager))
        {
            text.text = string.Empty;
            text.text = stringFormatter.GetValueString(manager.getTotalCollectedTrophiesCount(classes), 0, 0);
        }
    }
}
