/*
 * Writes the number of retries left from LevelRetries into its TextMeshPro text each time services
 * change.
 */
using System.Collections;
using TordeRel;
using TMPro;
using UnityEngine;

public class SetRetriesText : InitializationBehaviour
{
    private LevelRetries levelRetries;
    private TextMeshProUGUI text;

    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();
        yield return this.GetService<LevelRetries>(ref this.levelRetries, null, false, true);
        this.text = this.GetComponent<TextMeshProUGUI>();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        // Shows the raw count with no formatting; for example, 2 retries left becomes "2".
        this.text.text = this.levelRetries.RetriesLeft.ToString();
    }
}
