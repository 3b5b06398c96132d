/*
 * Tracks which jelly objects were collected in the current round and keeps a copy from the last
 * checkpoint. CollectJelly adds each jelly once and fires OnJelliesCollected with its JellyCount.
 * ResetJellies restores the copy or empties the list.
 */
using System;
using System.Collections.Generic;
using TordeRel;

public class JelliesAnalytic : DependencyObject {
    private int _jelliesInLevel;
    private List<Jelly> _collectedJelliesObjects = new List<Jelly>();
    private List<Jelly> _collectedJelliesObjectsCP = new List<Jelly>();

    public static event Action<int> OnJelliesCollected;

    public int JelliesInLevel {
        get {
            return _jelliesInLevel;
        }
        set {
            if (_jelliesInLevel == value) {
                return;
            }
            _jelliesInLevel = value;
            SetChanged();
        }
    }

    public List<Jelly> CollectedJelliesObjects {
        get {
            return _collectedJelliesObjects;
        }
        private set {
            if (_collectedJelliesObjects == value) {
                return;
            }
            _collectedJelliesObjects = value;
            SetChanged();
        }
    }

    public void CollectJelly(Jelly jelly) {
        // A second call with the same jelly adds nothing and fires no event.
        if (!CollectedJelliesObjects.Contains(jelly)) {
            CollectedJelliesObjects.Add(jelly);
            if (OnJelliesCollected != null) {
                OnJelliesCollected(jelly.JellyCount);
            }
            // Adding to the list bypasses the property setter, so SetChanged is called explicitly
            // here.
            SetChanged();
        }
    }

    /// <summary>
    /// Both paths refill or clear the same list instance, so a list obtained earlier from
    /// CollectedJelliesObjects shows the reset.
    /// </summary>
    public void ResetJellies(bool checkpoint) {
        if (checkpoint) {
            _collectedJelliesObjects.Clear();
            for (int i = 0; i < _collectedJelliesObjectsCP.Count; i++) {
                _collectedJelliesObjects.Add(_collectedJelliesObjectsCP[i]);
            }
        } else {
            CollectedJelliesObjects.Clear();
        }
    }

    public void Checkpoint() {
        // Elements are copied one by one, so jellies collected after this call stay out of the
        // snapshot.
        _collectedJelliesObjectsCP.Clear();
        for (int i = 0; i < CollectedJelliesObjects.Count; i++) {
            _collectedJelliesObjectsCP.Add(CollectedJelliesObjects[i]);
        }
    }

    public int GetJelliesCount() {
        int collectedJellies = 0;

        // For example, jellies with JellyCount 1 and 3 give 4.
        for (int i = 0; i < CollectedJelliesObjects.Count; i++) {
            collectedJellies += CollectedJelliesObjects[i].JellyCount;
        }

        return collectedJellies;
    }
}
