/*
 * Each frame while the level is playing, reports to LevelAnalytic the XY distance moved since the
 * previous frame and the time spent airborne. A level reset sets the previous position to the
 * current one, so movement from before the reset isn't counted as travel.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TravellOMeter : LevelStateListeningInitializationBehaviour
{
    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(ref charPhysics));
    }
    private Vector2 curpos;
    private Vector2 lastpos;

    private CharacterPhysics charPhysics;

    private bool inAir;

    public override void OnLevelReset()
    {
        base.OnLevelReset();

        curpos = transform.position.XY();
        lastpos = curpos;
        inAir = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (levelStateManager.State == LevelStateManager.LevelState.Playing)
        {
            curpos = transform.position.XY();
            LevelAnalytic.DeltaTravelled(Vector2.Distance(curpos, lastpos));
            lastpos = curpos;

            if (charPhysics.ConnectedTo == null)
            {
                // Airborne means CharacterPhysics has no ConnectedTo; the first such frame only
                // sets inAir, so three airborne frames of 16 ms report 32 ms.
                if (!inAir)
                {
                    inAir = true;
                }
                else
                {
                    LevelAnalytic.DeltaAirTimeMS((long)(Time.deltaTime * 1000));
                }
            }
            else
            {
                inAir = false;
            }
        }
    }
}
