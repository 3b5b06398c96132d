/*
 * Shows this round's time from the TimeAnalytic binding in a TextMeshPro label, reformatting it on
 * every service change.
 */
using UnityEngine;
using System.Collections;
using TordeRel;
using TMPro;

public class TimeThisRunText : InitializationBehaviour 
{
    private TextMeshProUGUI text;
    private IBinding<TimeAnalytic> timeAnalytic;
    private StringFormatter stringFormatter = new StringFormatter(32);

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll(base.AwakeEx(), GetService(ref timeAnalytic));
        // The label is fetched after the services resolve, and OnServiceChanged writes to it
        // without a null check.
        text = GetComponent<TextMeshProUGUI>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        text.text = string.Empty;
        text.text = stringFormatter.GetTimeStringForce0Values(timeAnalytic.Data.TimeThisRoundMS, 3, true, true, true, false, false, true); 
    }
}
