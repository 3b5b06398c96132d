/*
 * Stores per-treasure flags for unlock confirmation and reward collection in the shared serialized
 * profile, keyed by treasure id. Every read or write goes through GetOrCreateSerializedTreasure,
 * so asking about an unknown treasure adds a new record for it. Setters then call SetChanged,
 * while getters don't, even when they add a record.
 */
using System.Collections;
using System.Linq;
using TordeRel;
using UnityEngine;

[ExecuteInEditMode]
public class TreasureProfile : SingletonInitializationBehaviour<TreasureProfile>
{
	[System.NonSerialized]
	private SerializedProfile profile;

	protected override IEnumerable AwakeEx()
	{
		var profileImpl = default (Profile);
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref profileImpl));

		profile = profileImpl.serializedProfile;
	}

	public bool IsUnlockConfirmed(Treasure treasure)
	{
		// A first query for a treasure returns whatever the SerializedTreasure constructor set.
		return GetOrCreateSerializedTreasure(treasure).unlockConfirmed;
	}

	public void SetUnlockConfirmed(Treasure treasure, bool val)
	{
		GetOrCreateSerializedTreasure(treasure).unlockConfirmed = val;
		SetChanged();
	}

	public bool IsRewardCollected(Treasure treasure)
	{
		return GetOrCreateSerializedTreasure(treasure).rewardCollected;
	}

	public void SetRewardCollected(Treasure treasure)
	{
		GetOrCreateSerializedTreasure(treasure).rewardCollected = true;
		SetChanged();
	}

	public void SetRewardNotCollected(Treasure treasure)
	{
		GetOrCreateSerializedTreasure(treasure).rewardCollected = false;
		SetChanged();
	}

	public SerializedTreasure GetOrCreateSerializedTreasure(Treasure treasure)
	{
		return GetOrCreateSerializedTreasure(treasure.treasureId);
	}

	public SerializedTreasure GetOrCreateSerializedTreasure(int treasureId)
	{
		for (int i = 0; i < profile.serializedTreasures.Count; i++)
			if (profile.serializedTreasures[i].treasureId == treasureId)
				return profile.serializedTreasures[i];

		// When no id matches, a new record is appended and that last element is returned. Later
		// calls with the same id then find it in the scan instead of adding another.
		profile.serializedTreasures.Add(new SerializedTreasure(treasureId));
		return profile.serializedTreasures[profile.serializedTreasures.Count() - 1];
	}
}
