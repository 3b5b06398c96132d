using TordeRel;

/// <summary>
/// Shows tutorials; tutorial is the id of the one showing, empty when none is.
/// </summary>
public class TutorialManager : SingletonInitializationBehaviour<TutorialManager>
{
	public string tutorial = string.Empty;
	public string tutorialLokaString = string.Empty;

	public bool IsCompleted(string tutorialID)
	{
		bool completed;
		return TutorialProfile.instance.completedTutorials.TryGetValue(tutorialID, out completed) && completed;
	}

	public void ShowTutorial(string tutorialID, string lokaString, bool addAsTip = false)
	{
		tutorial = tutorialID;
		tutorialLokaString = lokaString;
		SetChanged();
	}
}
