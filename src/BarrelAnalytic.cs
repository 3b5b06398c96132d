/*
 * Counts barrel shots for the current round and keeps a snapshot of that count from the last
 * checkpoint. Shoot raises the count and fires the static OnShoot event. ResetShoots restores
 * either the snapshot or zero.
 */
using TordeRel;

public class BarrelAnalytic : DependencyObject {

    int _barrelShootCount;
    int _barrelShootCountCP;

    public static event System.Action OnShoot;

    public int BarrelShootCount {
        get { return _barrelShootCount; }
        private set {
            if (_barrelShootCount == value) {
                return;
            }
            _barrelShootCount = value;
            SetChanged();
        }
    }

    public void ResetShoots(bool checkpoint) {
        if (checkpoint) {
            _barrelShootCount = _barrelShootCountCP;
        } else {
            BarrelShootCount = 0;
        }
    }

    public void Checkpoint() {
        _barrelShootCountCP = _barrelShootCount;
    }

    public void Shoot() {
        BarrelShootCount += 1;
        if (OnShoot != null) OnShoot();
    }
}
