/*
 * On click, asks the tutorial manager to show a tutorial using three inspector-set fields: the
 * tutorial ID, the localization key and whether to add it as a tip.
 */
using TordeRel;
using System.Collections;
using UnityEngine.UI;

public class ShowTutorialButton : CSButton
{
    public string tutorialID;
    public string tutorialLokaString;
    public bool addAsTip;

    private TutorialManager tutorialManager;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref tutorialManager));
    }

    protected override void OnClicked()
    {
        tutorialManager.ShowTutorial(tutorialID, tutorialLokaString, addAsTip);
    }
}
