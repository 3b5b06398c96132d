/*
 * Lets the Escape key, which is Android's back button, step back through the UI layers. Update
 * checks for the key every frame and calls BackButtonPress. BackButtonPress asks
 * GetActiveLayerName for the topmost active layer and then acts through LayerManager. In every
 * case except a playing video or the loading screen, it then raises onButtonPress for listeners.
 */
using TordeRel;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AndroidBackButton : InitializationBehaviour
{
    LayerManager layerManager;
    RewardedVideoManager videoManager;

    public event Action onButtonPress;
    /// <summary>
    /// Waits for the LayerManager service to be alive before resolving both fields, which
    /// BackButtonPress dereferences without checks.
    /// </summary>
    protected override IEnumerable AwakeEx()
    {
        yield return WaitForServiceAlive<LayerManager>();
        yield return WaitAll(base.AwakeEx(), GetService(ref layerManager), GetService(ref videoManager));
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButtonPress();
        }
    }

    /// <summary>
    /// Turns each name that GetActiveLayerName can return into a switch case, with "-1" standing
    /// for the loading screen.
    /// </summary>
    private Dictionary<string, int> layerNames = new Dictionary<string, int>
    {
        {"-1", 0},
        {"Windows", 1},
        {"Screens", 2},
    };
    public void BackButtonPress()
    {
        // While a rewarded video plays, the press is ignored and listeners are not notified.
        if (videoManager.isPlayingVideo) return;

        string layerName = GetActiveLayerName();

        if (null != layerName)
        {
            int layerNameInt;
            if  (layerNames.TryGetValue(layerName, out layerNameInt))
            {
                switch (layerNameInt)
                {
                    // Returning here also skips onButtonPress, so a press during loading has no
                    // effect at all.
                    case 0:
                        // DISABLE for loadingscreen
                        return;
                    case 1:
                        layerManager.SetFromStack("Windows");
                        break;
                    case 2:
                        // Pops back only if the Screens stack has something on it; with an empty
                        // stack in the MainMenu scene it opens the exit confirmation window, and
                        // in other scenes it only notifies listeners.
                        if (layerManager.HasSomethingOnStack("Screens"))
                        {
                            layerManager.SetFromStack("Screens");
                        } else if (SceneManager.GetActiveScene().name == "MainMenu")
                        {
                            layerManager.Set("Windows", "ExitConfirmation", false);
                        }
                        break;
                }
            }
        }

        if (onButtonPress != null)
        {
            onButtonPress();
        }
    }

    /// <summary>
    /// Checks layers in priority order, so a non-empty LoadingScreen state wins over Windows and
    /// Screens is the fallback; the result is never null.
    /// </summary>
    public string GetActiveLayerName()
    {
        if (layerManager.GetLayerState("LoadingScreen") != string.Empty)
            return "-1";
        if (layerManager.GetLayerState("Windows") != string.Empty)
            return "Windows";
        return "Screens";
    }
}
