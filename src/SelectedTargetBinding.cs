/*
 * Binding whose data is the TargetManager's currently selected target, republished when the
 * manager reports a change.
 */
using System.Collections;

using UnityEngine;

using TordeRel;

using System.Collections.Generic;

 

public class SelectedTargetBinding : Binding<TargetInfo> {

 

    TargetManager manager;

 

    protected override IEnumerable AwakeEx () {

        yield return InitializationBehaviour.WaitAll (base.AwakeEx (),

                                GetService (out manager));

    }

    

    protected override TargetInfo GetData ()

    {

        return manager.SelectedTarget;

    }

 

    protected override void OnServiceChanged ()

    {

        base.OnServiceChanged ();

        // Signals a change only when the TargetManager itself changed, so updates from other
        // services do not republish the selection.
        if (HasChanged (manager))

        {

            SetChanged ();

        }

    }

}
