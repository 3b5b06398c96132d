/*
 * Accumulates distance travelled and time in the air for the current round, with checkpoint
 * snapshots that ResetTravelData restores. Each add fires a static event carrying only the delta,
 * not the running total.
 */
using System;
using TordeRel;

public class TravelAnalytic : DependencyObject {
    float _distanceTravelled;
    float _distanceTravelledCP;

    float _timeInAirMS;
    float _timeInAirMSCP;

    public static event Action<float> OnDistanceTravelled;
    public static event Action<float> OnTimeInAir;

    public float DistanceTravelled {
        get {
            return _distanceTravelled;
        }
        private set {
            if (_distanceTravelled == value) {
                return;
            }
            _distanceTravelled = value;
            SetChanged();
        }
    }

    public float TimeInAirMS {
        get {
            return _timeInAirMS;
        }
        private set {
            if (_timeInAirMS == value) {
                return;
            }
            _timeInAirMS = value;
            SetChanged();
        }
    }

    /// <summary>
    /// Both paths write the backing fields directly, so SetChanged is not called here.
    /// </summary>
    public void ResetTravelData(bool checkpoint) {
        if (checkpoint) {
            _distanceTravelled = _distanceTravelledCP;
            _timeInAirMS = _timeInAirMSCP;
        } else {
            _distanceTravelled = 0;
            _timeInAirMS = 0;
        }
    }

    public void Checkpoint() {
        _distanceTravelledCP = _distanceTravelled;
        _timeInAirMSCP = _timeInAirMS;

    }

    public void AddTravelDistance(float dTravelled) {
        DistanceTravelled += dTravelled;
        // Distance listeners are notified after the total has been updated.
        if (OnDistanceTravelled != null) OnDistanceTravelled(dTravelled);
    }

    public void AddAirTime(float dAirTime) {
        // Air-time listeners run before the total changes. Reading TimeInAirMS in a handler when
        // adding 20 to 100 therefore gives 100.
        if (OnTimeInAir != null) OnTimeInAir(dAirTime);
        TimeInAirMS += dAirTime;
    }
}
