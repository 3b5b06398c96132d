/*
 * Accumulates milliseconds for the current round. It saves that total and previousBarrierTime at
 * each checkpoint for ResetTime to restore.
 */
using TordeRel;

public class TimeAnalytic : DependencyObject {

    /// <summary>
    /// The two best-time fields are neither reset nor saved at checkpoints by this class.
    /// </summary>
    public long lastStartBestTime = -1;
    public long lastStartSpecialBestTime = -1;
    public int previousBarrierTime = -1;

    int _timeThisRoundMS;
    int _timeThisRoundMSCP;

    int previousBarrierTimeCP;

    public int TimeThisRoundMS {
        get {
            return _timeThisRoundMS;
        }
        private set {
            if (_timeThisRoundMS == value) {
                return;
            }
            _timeThisRoundMS = value;
            SetChanged();
        }
    }

    public void ResetTime(bool checkpoint) {
        if (checkpoint) {
            _timeThisRoundMS = _timeThisRoundMSCP;
            previousBarrierTime = previousBarrierTimeCP;
        } else {
            TimeThisRoundMS = 0;
            // A full reset returns previousBarrierTime to its initial -1.
            previousBarrierTime = -1;
        }
    }

    public void Checkpoint() {
        _timeThisRoundMSCP = _timeThisRoundMS;
        previousBarrierTimeCP = previousBarrierTime;
    }

    /// <summary>
    /// Deltas add up; for example, 16 then 17 gives 33.
    /// </summary>
    public void AddMS(int deltaInMS) {
        TimeThisRoundMS += deltaInMS;
    }
}
