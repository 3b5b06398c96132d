/*
 * Shows its object only when the bound target reports itself done, re-checked whenever a service
 * changes.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using TordeRel;

 

public class IsTargetDoneVisibility : Visibility {

 

    IBinding<TargetInfo> binding;

 

    protected override IEnumerable AwakeEx () {

        yield return InitializationBehaviour.WaitAll (base.AwakeEx (), GetService (out binding));

    }

 

    protected override void OnServiceChanged ()

    {

        base.OnServiceChanged ();

        // Data is used without a null check, so a target must be bound whenever services change.
        SetVisible (binding.Data.IsTargetDone ());

    }

};
