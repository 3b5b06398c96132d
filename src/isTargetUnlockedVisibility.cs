/*
 * Shows its object only when its binding holds a target that is unlocked, re-checked when the
 * binding changes.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using TordeRel;

 

public class isTargetUnlockedVisibility : Visibility

{

    IBinding <TargetInfo> binding;

 

    protected override IEnumerable AwakeEx () {

        yield return InitializationBehaviour.WaitAll (base.AwakeEx (),

                                                      GetService (out binding));

    }

 

    protected override void OnServiceChanged ()

    {

        // Unlike the other visibility components, this does not call base.OnServiceChanged and
        // ignores changes of anything but the binding; an unbound binding hides the object without
        // reading Data.
        if (HasChanged (binding))

        {

            SetVisible (binding.IsBound && binding.Data.IsTargetUnlocked ());

        }

    }

}
