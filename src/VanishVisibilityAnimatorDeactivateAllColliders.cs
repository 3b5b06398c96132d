/*
 * Disables all child colliders, inactive ones included, while the vanish animation runs, and
 * enables them again when it finishes or when the level resets fully or from a checkpoint.
 * Colliders are looked up again on each call, so ones added later are included.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TordeRel;

public class VanishVisibilityAnimatorDeactivateAllColliders : VanishVisibilityAnimator
{
	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref levelStateManager));
		levelStateManager.StateChanged += LevelStateManager_StateChanged;
	}

	protected override void OnDestroyEx()
	{
		levelStateManager.StateChanged -= LevelStateManager_StateChanged;
	}

	private void LevelStateManager_StateChanged(LevelStateManager.LevelState state)
	{
		if (state == LevelStateManager.LevelState.Reset || state == LevelStateManager.LevelState.ResetFromCheckpoint)
			setColliders(true);
	}

	public override void StartAnimation()
	{
		// The colliders are switched off before the base animation starts, so they are already off
		// while it runs.
		setColliders(false);

		base.StartAnimation();
	}

	public override void OnAnimationFinished()
	{
		base.OnAnimationFinished();

		setColliders(true);
	}

	public void setColliders(bool enabled)
	{
		// The list is rebuilt on every call, so the colls field only ever holds the result of the
		// last lookup.
		colls = GetComponentsInChildren<Collider2D>(true).ToList();
		for (int i = 0; i < colls.Count; i++)
			colls[i].enabled = enabled;
	}

	private LevelStateManager levelStateManager;
	private List<Collider2D> colls = new List<Collider2D>();
}
