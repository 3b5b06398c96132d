/*
 * Exposes the completed-tutorial map from the shared serialized profile, captured once the profile
 * service is ready. The property returns the stored dictionary itself, so edits through it change
 * the profile without any SetChanged call.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class TutorialProfile : SingletonInitializationBehaviour<TutorialProfile>
{
	[System.NonSerialized]
	private SerializedTutorials serializedTutorials;

	public Dictionary<string, bool> completedTutorials
	{
		get { return serializedTutorials.completedTutorials; }
	}

	protected override IEnumerable AwakeEx()
	{
		var profile = default (Profile);
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref profile));

		serializedTutorials = profile.serializedProfile.serializedTutorials;
	}
}
