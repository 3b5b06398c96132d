/*
 * Moves every Rigidbody2D found under its direct children along a path on each AnimationTimer
 * tick. For tick time t, a body's distance along the path is curve(t * speedFactor +
 * StartTimeOffset + that child's offset) times the path length. Active bodies move through physics
 * and inactive ones through their transform; optionally they are also turned to the path normal.
 * Bodies can be dropped with UnregisterFromAnimation, and a level reset rebuilds the list if any
 * were dropped.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TordeRel;

[SerializeWithLevel, RequireComponent(typeof(AnimationTimer)), ExecuteInEditMode]
public class PathMover : ASerializeWithLevelBase, ITimedAnimation
{
	public Game.Path path;
	[SerializeFieldWithLevel(0)]
	public AnimationCurve curve;
	[SerializeFieldWithLevel(4)]
	public float speedFactor = 1;
	[Tooltip("Offset of start time of the animation."), SerializeFieldWithLevel(2)]
	public float StartTimeOffset;
	[SerializeFieldWithLevel(3)]
	public bool AutoRotateBySplineNormal;

	private List<OffsetAnimation> offsetAnimations = new List<OffsetAnimation>();
	private AnimationTimer timer;
	private bool bodiesUnregistered;

	protected override IEnumerable AwakeEx()
	{
		yield return InitializationBehaviour.WaitAll(base.AwakeEx(), GetService(ref timer));

		var offs = GetComponentsInChildren<RigidBodyOffset>(true);
		// Each RigidBodyOffset child is awaited so its setup finishes before FindBodies reads the
		// hierarchy.
		for (int i = 0; i < offs.Length; i++)
			yield return WaitForServiceSync(offs[i]);

		FindBodies();

		if (offsetAnimations == null || offsetAnimations.Count == 0)
			Debug.LogError("PathMover needs a child with a Rigidbody2D attached!", gameObject);

		timer.OnTick += setTransform;
		// Places the bodies at their time-zero positions right away instead of waiting for the
		// first tick.
		setTransform(0);
	}

	public override void OnLevelReset()
	{
		// A rebuild is only needed if bodies were unregistered, for instance by collected items.
		if (bodiesUnregistered)
			FindBodies();

		base.OnLevelReset();
	}

	private void FindBodies()
	{
		// Every Rigidbody2D under a direct child, inactive ones included, gets that child's
		// AnimationTimerStartOffset value, or 0 if the child has none.
		offsetAnimations.Clear();
		for (int i = 0; i < transform.childCount; i++)
		{
			var rbs = transform.GetChild(i).GetComponentsInChildren<Rigidbody2D>(true).ToList();
			if (rbs == null || rbs.Count == 0)
				continue;
			var off = transform.GetChild(i).GetComponent<AnimationTimerStartOffset>();
			rbs.ForEach(x => offsetAnimations.Add(new OffsetAnimation(x, off != null ? off.offset : 0)));
		}
	}

	public void setTransform(float time)
	{
		if (path == null)
			return;
		if (offsetAnimations == null || offsetAnimations.Count == 0)
			return;

		for (int i = 0; i < offsetAnimations.Count; i++)
		{
			var animationOffset = offsetAnimations[i];
			// The curve output is a fraction of the path length: with time 2, speedFactor 0.5,
			// StartTimeOffset 1 and offset 0.5 the curve is read at 2.5, and a result of 0.4 on a
			// path of length 10 gives a point 4 units along.
			float curveValue = curve.Evaluate(time * speedFactor + StartTimeOffset + animationOffset.offset) * path.lengthOfPath;
			var pos = path.PathToWorldPosition(curveValue);

			if (animationOffset.rb.gameObject.activeInHierarchy)
			{
				// A jump over 1 unit, such as the curve wrapping back to the start, teleports the
				// body and resets its trails rather than sweeping across the gap with
				// MovePosition.
				if (Vector2.Distance(animationOffset.rb.position, pos) > 1)
				{
					animationOffset.rb.position = path.PathToWorldPosition(curveValue); ;
					animationOffset.rb.gameObject.transform.position = animationOffset.rb.position;
					animationOffset.rb.gameObject.GetComponentsInChildren<TrailResetter>().ToList().ForEach(x => x.ResetTrail());
				}
				else
				{
					animationOffset.rb.MovePosition(path.PathToWorldPosition(curveValue));
				}
			}
			else
			{
				// Inactive objects are not simulated, so the transform is set directly.
				animationOffset.rb.gameObject.transform.position = path.PathToWorldPosition(curveValue);
			}

			if (AutoRotateBySplineNormal)
			{
				var normal = (Vector3)path.GetNormalOfPathPosition(curveValue);
				if (animationOffset.rb.gameObject.activeInHierarchy)
				{
					// The angle is in degrees: a normal of (0,1) gives 0 and a normal of (1,0)
					// gives -90.
					animationOffset.rb.MoveRotation(180 / Mathf.PI * -Mathf.Atan2(normal.x, normal.y));
				}
				else
				{
					animationOffset.rb.transform.localRotation = Quaternion.AngleAxis(180 / Mathf.PI * -Mathf.Atan2(normal.x, normal.y), Vector3.forward);
				}
			}
		}
	}

	public void UnregisterFromAnimation(Rigidbody2D rb)
	{
		// Nothing happens for a body that is not registered; otherwise only its first entry is
		// removed.
		if (offsetAnimations == null || !offsetAnimations.Exists(x => x.rb == rb))
			return;
		offsetAnimations.Remove(offsetAnimations.First(x => x.rb == rb));
		bodiesUnregistered = true;
	}

	#region ITimedAnimation implementation
	public AnimationCurve getAnimationCurve()
	{
		return curve;
	}

	public float getAnimationSpeedFactor()
	{
		return speedFactor;
	}

	public float getStartTimeOffset()
	{
		return StartTimeOffset;
	}
	#endregion
}
