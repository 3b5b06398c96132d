/*
 * Localized text whose key is a pro tip chosen once during initialization. In the scene named
 * QuickLoadingScene it draws a fresh random tip; elsewhere it reuses the manager's last tip.
 */
using System.Collections;
using TordeRel;
using UnityEngine.SceneManagement;

public class ProTipLocalizedText : LocalizedText
{
	private ProTipManager manager;

	private string myKey;

	protected override IEnumerable AwakeEx()
	{
		var isQuickLoadingScene = default (bool);
		
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref manager));

		isQuickLoadingScene = SceneManager.GetActiveScene().name == "QuickLoadingScene";
		// The key is an empty string if the manager has no tip to give.
		myKey = manager.GetTip(isQuickLoadingScene);
	}

	protected override string GetKey()
	{
		return myKey;
	}
}
