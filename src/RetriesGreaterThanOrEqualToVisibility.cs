/*
 * Shows or hides this object by comparing the level's remaining retries with a configured minimum.
 */
using UnityEngine;
using System.Collections;
using TordeRel;

public class RetriesGreaterThanOrEqualToVisibility : Visibility
{
	[Tooltip("True if RetriesLeft >= Count")]
	[SerializeField] int count = 1;

	LevelRetries retries;

	
	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(
			base.AwakeEx(),
			GetService(out retries));
	}

	protected override void OnServiceChanged()
	{
		// With count 1, zero retries left hides it, while one or more shows it.
		SetVisible(retries.RetriesLeft >= count);
	}
}
