/*
 * Creates one of a reward's prefabs under this transform after a realtime delay. A service change
 * that brings a non-null reward destroys the current instance and starts a delayed coroutine.
 * GetPrefab asks RewardManager for the reward's prefab set and picks one by
 * prefabTypeToInstantiate. Disabling the object cancels any pending instantiation and destroys the
 * instance.
 */
using System.Collections;
using TordeRel;
using TordeRel.Coroutines.CustomCoroutines;
using UnityEngine;

public class InstantiateRewardPrefab : InitializationBehaviour
{
	public enum RewardPrefabType
	{
		RewardPrefab,
		RewardInfoPrefab,
		RewardTeaserPrefab,
		RewardPrefabSmall
	}

	[SerializeField]
	private float delay = 1f;

	private RewardManager rewardManager;

	private IBinding<Reward> rewardBinding;

	private GameObject instance;

	private CoroutineEx delayedInstantiation;

	public RewardPrefabType prefabTypeToInstantiate;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref rewardBinding), GetService(ref rewardManager));
	}

	protected override void OnDisableEx()
	{
		DestroyInstance();
		base.OnDisableEx();
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// While a delayed instantiation is pending, further reward changes are ignored. The prefab
		// chosen when the coroutine started is the one that gets created.
		if (HasChanged(rewardBinding) && rewardBinding.Data != null && delayedInstantiation == null)
		{
			if (instance != null)
			{
				DestroyInstance();
			}
			delayedInstantiation = base.StartCoroutine(Instantiate(GetPrefab()));
		}
	}

	private GameObject GetPrefab()
	{
		RewardManager.RewardPrefabs rewardPrefab = rewardManager.GetRewardPrefab(rewardBinding.Data);
		switch (prefabTypeToInstantiate)
		{
		case RewardPrefabType.RewardPrefab:
			return rewardPrefab.rewardPrefab;
		case RewardPrefabType.RewardInfoPrefab:
			return rewardPrefab.rewardInfoPrefab;
		case RewardPrefabType.RewardTeaserPrefab:
			return rewardPrefab.rewardTeaserPrefab;
		case RewardPrefabType.RewardPrefabSmall:
			// Falls back to the full-size prefab when no small variant is set.
			return (!(rewardPrefab.rewardPrefab_small == null)) ? rewardPrefab.rewardPrefab_small : rewardPrefab.rewardPrefab;
		default:
			return null;
		}
	}

	private IEnumerable Instantiate(GameObject prefab)
	{
		// The wait uses realtime, so the delay still runs when the time scale is zero.
		yield return new WaitForSecondsRealtime(delay);
		using (Initializer.Lock())
		{
			instance = prefab.Instantiate(base.transform);
		}
		// Clearing the handle lets the next reward change start a new instantiation.
		delayedInstantiation = null;
	}

	private void DestroyInstance()
	{
		if (delayedInstantiation != null)
		{
			delayedInstantiation.Stop();
			delayedInstantiation = null;
		}
		if (instance != null)
		{
			UnityEngine.Object.Destroy(instance);
			instance = null;
		}
	}
}
