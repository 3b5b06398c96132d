/*
 * Shows the container prefab that matches the selected reward's container type. Once the
 * RewardManager service is obtained, each service change replaces the child instance under this
 * transform, and disabling the object destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;


public class InstantiateRewardContainer : InitializationBehaviour
{
	[Serializable]
	public struct RewardPrefabContainerType
	{
		public RewardManager.RewardContainerType type;
		public GameObject prefab;
	}


	private GameObject instantiatedObject;

	private RewardManager manager;

	public List<RewardPrefabContainerType> rewardPrefabContainers;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref manager));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// If no entry matches, FirstOrDefault returns a default struct whose prefab is null, so
		// nothing is replaced and the previous instance stays.
		GameObject prefab = rewardPrefabContainers.FirstOrDefault((RewardPrefabContainerType x) => x.type == manager.SelectedReward.prefabContainerType).prefab;
		if (prefab != null)
		{
			if (instantiatedObject != null)
			{
				UnityEngine.Object.Destroy(instantiatedObject);
			}
			instantiatedObject = prefab.Instantiate(base.transform);
		}
	}

	protected override void OnDisableEx()
	{
		base.OnDisableEx();
		if (instantiatedObject != null)
		{
			UnityEngine.Object.Destroy(instantiatedObject);
		}
	}
}
