/*
 * Reads and updates the list of tips kept in the shared serialized profile, which it takes once
 * the profile service is ready. Tips are found by lokaID with a linear scan that returns the first
 * match. Each method that changes a tip marks the profile changed through SetChanged.
 */
using System.Collections;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

public class TipsProfile : SingletonInitializationBehaviour<TipsProfile>
{
	[System.NonSerialized]
	private SerializedProfile profile;

	protected override IEnumerable AwakeEx()
	{
		var profileImpl = default (Profile);
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref profileImpl));

		profile = profileImpl.serializedProfile;
	}

	public List<SerializedTip> GetAllTips()
	{
		// The result is a new list holding the same tip objects. Adding or removing entries leaves
		// the profile alone, but changing an entry alters it.
		var result = new List<SerializedTip>();

		for (int i = 0; i < profile.serializedTips.Count; i++)
			result.Add(profile.serializedTips[i]);
			
		return result;
	}

	public bool HasTip(string lokaID)
	{
		return GetSerializedTip(lokaID) != null;
	}

	public bool HasUnreadTips()
	{
		for (int i = 0; i < profile.serializedTips.Count; i++)
			if (!profile.serializedTips[i].read)
				return true;

		return false;
	}

	public void AddNewTip(SerializedTip tip)
	{
		profile.serializedTips.Add(tip);
		SetChanged();
	}

	public void SetTipRead(SerializedTip tip)
	{
		// The stored tip is looked up by lokaID rather than using the argument, so a separate
		// object with the same id still works. Unknown or already-read tips return without calling
		// SetChanged.
		SerializedTip serializedTip = GetSerializedTip(tip.lokaID);

		if (serializedTip == null || serializedTip.read)
			return;

		serializedTip.read = true;
		SetChanged();
	}

	private SerializedTip GetSerializedTip(string lokaID)
	{
		for (int i = 0; i < profile.serializedTips.Count; i++)
			if (profile.serializedTips[i].lokaID == lokaID)
				return profile.serializedTips[i];

		return null;
	}
}
