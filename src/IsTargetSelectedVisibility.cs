/*
 * Shows its object only on the map node whose target is the currently selected one, re-checked
 * whenever a service changes.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using TordeRel;

 

public class IsTargetSelectedVisibility : Visibility {

 

    IBinding<TargetInfo> targetRootBinding;

    SelectedTargetBinding selectedTargetBinding;

 

    protected override IEnumerable AwakeEx () {

        yield return InitializationBehaviour.WaitAll (base.AwakeEx (),

                                                      GetService (out targetRootBinding),

                                                      GetService (out selectedTargetBinding));

    }

 

    protected override void OnServiceChanged ()

    {

        base.OnServiceChanged ();

        // Targets are matched by assignedIdAtMap rather than by reference: a selected id 7 and a
        // bound id 7 show the object. With nothing selected it stays hidden.
        SetVisible (selectedTargetBinding.Data != null && selectedTargetBinding.Data.assignedIdAtMap == targetRootBinding.Data.assignedIdAtMap);

    }

}
