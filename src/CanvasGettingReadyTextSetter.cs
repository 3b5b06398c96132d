/*
 * Swaps a UI prompt with the level state: pausing shows the resume text, and resetting the level
 * shows the start text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasGettingReadyTextSetter : LevelStateListeningInitializationBehaviour
{
    public Text text;
    public string startText = "Press to start";
    public string resumeText = "Press to resume";
    public override void OnGamePaused()
    {
        base.OnGamePaused();
        text.text = resumeText;
    }
    public override void OnLevelReset()
    {
        base.OnLevelReset();
        text.text = startText;
    }
}
