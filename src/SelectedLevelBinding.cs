/*
 * Narrows the source TargetInfo to a LevelTargetInfo and carries a one-shot special trophy unlock
 * flag. Trigger sets the flag, signals a change and waits for the next scene load, which clears
 * the flag and unsubscribes. A binding change or disabling the component also clears the flag.
 */
using UnityEngine;

using TordeRel;


using UnityEngine.SceneManagement;

 

public class SelectedLevelBinding : BindingToBinding<TargetInfo, LevelTargetInfo>

{

    bool _specialTrophyUnlockedTrigger;

 

    protected override LevelTargetInfo GetData (TargetInfo source)

    {

        return source as LevelTargetInfo;

    }

 

    public bool SpecialTrophyUnlockTrigger {

        get {

            return _specialTrophyUnlockedTrigger;

        }

        private set {

            // Setting the value it already has returns early, leaving the field as it is.
            if (_specialTrophyUnlockedTrigger == value) {

                return;

            }

 

            _specialTrophyUnlockedTrigger = value; 

        }

    }

 

    public void Trigger ()

    {

        SpecialTrophyUnlockTrigger = true;

        SetChanged ();

 

        // The handler removes itself on the first sceneLoaded after Trigger, so unless the binding
        // changes or the component is disabled, the flag stays true until the next scene has
        // loaded.
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;

    }

 

    void SceneManager_sceneLoaded (Scene scene, LoadSceneMode mode)

    {

        SpecialTrophyUnlockTrigger = false;

        SceneManager.sceneLoaded -= SceneManager_sceneLoaded;

    }

 

    protected override void OnBeforeBindingChanged ()

    {

        base.OnBeforeBindingChanged ();

        SpecialTrophyUnlockTrigger = false;

    }

 

    protected override void OnDisableEx ()

    {

        base.OnDisableEx ();

        SpecialTrophyUnlockTrigger = false;

    }

}
