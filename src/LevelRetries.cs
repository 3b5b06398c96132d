/*
 * Holds the number of retries left for a level and announces each change. Subscribers to
 * RetriesLeftOffset get the signed difference, and SetChanged lets dependent services refresh.
 * ResetRetries refills from the configured levelRetries.
 */
using System.Collections;
using TordeRel;
using UnityEngine;

public class LevelRetries : InitializationBehaviour
{
    private int _retriesLeft = 0;
    private Profile.OffsetHandler mRetriesLeftOffset;

    public event Profile.OffsetHandler RetriesLeftOffset
    {
        add { this.mRetriesLeftOffset += value; }
        remove { this.mRetriesLeftOffset -= value; }
    }

    private int Retries
    {
        get
        {
            return SingletonInitializationBehaviour<Configuration>.instance.levelRetries;
        }
    }

    public int RetriesLeft
    {
        get
        {
            return this._retriesLeft;
        }
        private set
        {
            // Assigning the current value does nothing, so neither the handler nor SetChanged
            // fires; the zero set in AwakeEx therefore announces nothing.
            if (value == this._retriesLeft)
                return;
            int previousRetriesLeft = this._retriesLeft;
            this._retriesLeft = value;
            if (this.mRetriesLeftOffset != null)
                this.mRetriesLeftOffset(this._retriesLeft - previousRetriesLeft);
            this.SetChanged();
        }
    }

    protected override IEnumerable AwakeEx()
    {
        this.RetriesLeft = 0;
        yield return base.AwakeEx();
    }

    public void Retry()
    {
        --this.RetriesLeft;
    }

    public void ResetRetries()
    {
        this.RetriesLeft = this.Retries;
    }
}
