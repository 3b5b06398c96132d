/*
 * Counts jumps in the current round, keeps a checkpoint snapshot and fires the static OnJump event
 * after each jump.
 */
using TordeRel;

public class JumpAnalytic : DependencyObject {
    int _jumpCount;
    int _jumpCountCP;

    public static event System.Action OnJump;

    public int JumpCount {
        get { return _jumpCount; }
        private set {
            if (_jumpCount == value) {
                return;
            }
            _jumpCount = value;
            SetChanged();
        }
    }

    /// <summary>
    /// Restoring from a checkpoint brings back the count at the last checkpoint.
    /// </summary>
    public void ResetJumps(bool checkpoint) {
        if (checkpoint) {
            JumpCount = _jumpCountCP;
        } else {
            JumpCount = 0;
        }
    }

    public void Checkpoint() {
        _jumpCountCP = _jumpCount;
    }

    public void Jump() {
        // The count, and its SetChanged, is already updated when OnJump fires.
        JumpCount += 1;
        if (OnJump != null) OnJump();
    }
}
