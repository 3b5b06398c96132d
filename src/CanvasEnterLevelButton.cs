/*
 * Button that enters the selected level by loading QuickLoadingScene through the scene fader, but
 * only when both the selected level package and the selected target are unlocked.
 */
using UnityEngine;

using TordeRel;

using UnityEngine.UI;

 

public class CanvasEnterLevelButton : CSButton

{

    protected override void OnClicked ()

    {

        // The package is checked before the target; if either is locked, an error is logged and no
        // scene is loaded.
        if (!SingletonInitializationBehaviour<LevelPackages>.instance.SelectedLevelPackage.IsUnlocked ())

        {

            Debug.LogError ("LevelPackage is not unlocked!");

            return;

        }

 

        if (!SingletonInitializationBehaviour<TargetManager>.instance.SelectedTarget.IsTargetUnlocked ())

        {

            Debug.LogError ("Level is not Unlocked!");

            return;

        }

 

        SingletonInitializationBehaviour<SceneFader>.instance.LoadScene ("QuickLoadingScene", true);

    }

}
