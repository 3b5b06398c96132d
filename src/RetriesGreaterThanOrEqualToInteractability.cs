/*
 * Enables its Button only while the retries left are at least the configured count, checking again
 * whenever the LevelRetries service changes.
 */
using System.Collections;
using TordeRel;
using UnityEngine;
using UnityEngine.UI;

public class RetriesGreaterThanOrEqualToInteractability : InitializationBehaviour
{
    /// <summary>
    /// With the default of 1, the button turns off once the retries reach zero.
    /// </summary>
    [SerializeField]
    [Tooltip("True if RetriesLeft >= Count")]
    private int count = 1;
    private LevelRetries retries;
    private Button button;

    protected override IEnumerable AwakeEx()
    {
        this.button = this.GetComponent<Button>();
        yield return base.AwakeEx();
        yield return this.GetService<LevelRetries>(ref this.retries, null, false, true);
    }

    protected override void OnServiceChanged()
    {
        this.button.interactable = this.retries.RetriesLeft >= this.count;
    }
}
