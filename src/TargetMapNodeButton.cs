/*
 * Map node button for one bound target. When the target profile changes, it recomputes whether the
 * button can be pressed, based on the target type. On click it first makes the target the selected
 * one, then does type-specific work: a story is handed to the story manager, while barriers and
 * rewards are marked done and move the level package selection on.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using TordeRel;

using UnityEngine.UI;

 

public class TargetMapNodeButton : CSButton {

 

    IBinding<TargetInfo> binding;

    TargetManager manager;

    TargetProfile levelProfile;

 

    protected override IEnumerable AwakeEx () {

        yield return InitializationBehaviour.WaitAll (base.AwakeEx (),

                                                      GetService (out binding),

                                                      GetService (out manager),

                                                      GetService (out levelProfile));

    }

 

    protected override void OnServiceChanged ()

    {

        base.OnServiceChanged ();

        // Only changes of the target profile recompute interactable; changes of other services
        // leave it as it was.
        if (HasChanged (levelProfile))

        {

            switch (binding.Data.GetTargetType ())

            {

                case TargetInfo.TargetType.LEVEL:

                case TargetInfo.TargetType.STORY:

                case TargetInfo.TargetType.REWARD:

                button.interactable = binding.Data.IsTargetUnlocked ();

                break;

                case TargetInfo.TargetType.BARRIER:

                // A barrier also needs the collected trophy total, counted with a one-element
                // TrophyClass array holding the default value, to reach its trophyCost; 12
                // trophies against a cost of 10 enable it, 9 do not.
                button.interactable = binding.Data.IsTargetUnlocked () && SingletonInitializationBehaviour<TrophyManager>.instance.getTotalCollectedTrophiesCount (new ATrophy.TrophyClass [1]) >= (binding.Data as BarrierTargetInfo).trophyCost;

                break;

            }

        }

    }

 

    protected override void OnClicked ()

    {

        // Selection happens first for every type, including LEVEL, which has no further case
        // below.
        manager.SetSelectedTarget (binding.Data);

        switch (binding.Data.GetTargetType ())

        {

            case TargetInfo.TargetType.STORY:

            SingletonInitializationBehaviour<StoryManager>.instance.story = binding.Data as StoryTargetInfo;

            break;

            case TargetInfo.TargetType.BARRIER:

            // The barrier is marked done before SelectNextLevel is called with false and .5f and
            // the unlock sound plays; REWARD below does the same with 0 and no sound.
            binding.Data.SetDone ();

            SingletonInitializationBehaviour<LevelPackages>.instance.SelectedLevelPackage.SelectNextLevel (false, .5f);

            AudioController.Play ("unlocktrophybarrier");

            break;

            case TargetInfo.TargetType.REWARD:

            binding.Data.SetDone ();

            SingletonInitializationBehaviour<LevelPackages>.instance.SelectedLevelPackage.SelectNextLevel (false, 0);

            break;

        }

    }

 

 

}
