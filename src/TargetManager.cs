using System;
using System.Collections;
using TordeRel;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the target selected on the map; a target stored in ToSetOnSceneLoad is selected when the
/// next scene has loaded.
/// </summary>
public class TargetManager : SingletonInitializationBehaviour<TargetManager>
{
	public TargetInfo SelectedTarget { get; private set; }

	public TargetInfo ToSetOnSceneLoad { get; set; }

	/// <summary>
	/// Whether the info window of the selected target is to open.
	/// </summary>
	public bool ShowTargetInfo { get; private set; }

	public event Action OnSelectedTargetSet;

	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	protected override void OnDestroyEx()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
		base.OnDestroyEx();
	}

	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (ToSetOnSceneLoad == null) return;
		var target = ToSetOnSceneLoad;
		ToSetOnSceneLoad = null;
		SetSelectedTarget(target);
	}

	/// <summary>
	/// Selects the target, after the delay in seconds if one is given.
	/// </summary>
	public void SetSelectedTarget(TargetInfo target, bool showTargetInfo = true, float delay = 0f)
	{
		if (delay > 0f) {
			StartCoroutine(SelectAfter(target, showTargetInfo, delay));
			return;
		}
		SelectedTarget = target;
		ShowTargetInfo = showTargetInfo;
		SetChanged();
		if (OnSelectedTargetSet != null) OnSelectedTargetSet();
	}

	IEnumerable SelectAfter(TargetInfo target, bool showTargetInfo, float delay)
	{
		yield return new WaitForSeconds(delay);
		SetSelectedTarget(target, showTargetInfo);
	}
}
