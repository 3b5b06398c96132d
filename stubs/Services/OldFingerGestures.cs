// Stand-in for the OldFingerGestures input plug-in (see README): the gesture singleton and whether
// it reads native touch input.
using UnityEngine;

namespace OldFingerGestures
{
    public class FingerGestures : MonoBehaviour
    {
        public static FingerGestures Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }
    }

    public class TouchScreenGesturesWithNativeInput : FingerGestures
    {
        public bool useNativeInput;
    }
}
