/*
 * Shows its object only when the bound level has no ungathered rewards left, re-checking each time
 * a service it depends on changes.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using TordeRel;

 

public class AllItemsInLevelFoundVisibility : Visibility {

 

    IBinding<LevelTargetInfo> levelTargetInfoBinding;

 

    protected override IEnumerable AwakeEx () {

        yield return InitializationBehaviour.WaitAll (base.AwakeEx (),

                                                      GetService (out levelTargetInfoBinding));

    }

 

    protected override void OnServiceChanged () {

        base.OnServiceChanged ();

        // With no level bound (Data is null) the object stays hidden; a level with 0 ungathered
        // rewards shows it.
        SetVisible (levelTargetInfoBinding.Data != null && levelTargetInfoBinding.Data.GetUngatheredRewardCount () == 0);

    }

};
