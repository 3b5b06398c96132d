// Stand-in for the plug-in that lets a tester send the game's log (see README): there is nowhere
// to send it here, so enabling it, which would open its sending form, is only logged.
using UnityEngine;

public class UnitySendLog : SingletonMonoBehaviour<UnitySendLog>
{
    void OnEnable()
    {
        Debug.Log("UnitySendLog: log sending opened");
    }
}
