using System.Collections;
using TordeRel;

/// <summary>
/// Shows tutorials in the Tutorial window of the scene's Windows layer; tutorial is the id of the
/// one showing, empty when none is. A tutorial counts as completed once it has been shown.
/// </summary>
public class TutorialManager : SingletonInitializationBehaviour<TutorialManager>
{
	public string tutorial = string.Empty;
	public string tutorialLokaString = string.Empty;

	TipManager tipManager;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref tipManager));
	}

	public bool IsCompleted(string tutorialID)
	{
		bool completed;
		return TutorialProfile.instance.completedTutorials.TryGetValue(tutorialID, out completed) && completed;
	}

	public void ShowTutorial(string tutorialID, string lokaString, bool addAsTip = false)
	{
		tutorial = tutorialID;
		tutorialLokaString = lokaString;
		TutorialProfile.instance.completedTutorials[tutorialID] = true;
		TutorialProfile.instance.SetChanged();
		if (addAsTip)
		{
			tipManager.AddNewTip(lokaString, true);
		}
		LayerManager.instance.Set("Windows", "Tutorial", true);
		SetChanged();
	}

	/// <summary>The tutorial ends when its window is closed or its scene is left.</summary>
	void Update()
	{
		if (tutorial.Length > 0 && (LayerManager.instance == null || !LayerManager.instance.IsSet("Windows", "Tutorial")))
		{
			tutorial = string.Empty;
			SetChanged();
		}
	}
}
