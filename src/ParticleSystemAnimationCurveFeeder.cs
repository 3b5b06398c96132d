using System;
using UnityEngine;
using System.Collections;
using TordeRel;
using System.Collections.Generic;

/// <summary>
/// Turns the path into velocity-over-lifetime curves. A particle's normalized lifetime maps to its
/// normalized distance along the path, so particles follow the path.
/// </summary>
[ExecuteInEditMode]
[SerializeWithLevel]
public class ParticleSystemAnimationCurveFeeder : InitializationBehaviour, ILevelDeserializationListener
{
    private Game.Path path;
    private ParticleSystem _particleSystem = null;
    private ParticleSystem particleSystem2
    {
        get
        {
            if (_particleSystem == null)
            {
                _particleSystem = GetComponent<ParticleSystem>();
                // Speed comes entirely from the velocity module. Local space keeps the velocities
                // relative to this object.
                _particleSystem.startSpeed = 0;

                ParticleSystem.VelocityOverLifetimeModule module = _particleSystem.velocityOverLifetime;
                module.enabled = true;
                module.space = ParticleSystemSimulationSpace.Local;
            }
            return _particleSystem;
        }
    }
    [SerializeFieldWithLevel(0)]
    public ParticleSystem.MinMaxCurve xVelocityCurve;
    [SerializeFieldWithLevel(1)]
    public ParticleSystem.MinMaxCurve yVelocityCurve;

    /// <summary>
    /// Reapplies the stored curves after level data sets them, and also after SetPath builds them.
    /// </summary>
    void ILevelDeserializationListener.OnObjectDeserialized()
    {
        ParticleSystem.VelocityOverLifetimeModule module = particleSystem2.velocityOverLifetime;
        module.x = xVelocityCurve;
        module.y = yVelocityCurve;
    }

    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();

        path = GetComponent<Game.Path>();

        SetPath();
    }

    void SetPath()
    {
        AnimationCurve xcurve = new AnimationCurve();
        AnimationCurve ycurve = new AnimationCurve();

        xcurve.preWrapMode = WrapMode.ClampForever;
        xcurve.postWrapMode = WrapMode.ClampForever;
        ycurve.preWrapMode = WrapMode.ClampForever;
        ycurve.postWrapMode = WrapMode.ClampForever;

        // using a list because we don't know the number of keyframes
        List<Keyframe> xkeyframes = new List<Keyframe>(path.nodes.Count);
        List<Keyframe> ykeyframes = new List<Keyframe>(path.nodes.Count);

        // A zero length would make GetRelativeLength divide by zero. A single node has no
        // neighbour to take a direction from.
        if (path.lengthOfPath == 0)
            return;

        if (path.nodes.Count < 2)
            return;

        Vector2 prevVelocity = GetVelocity(0);
        float prevLength = 0;

        // get the x and y(ycurve) keyframes and create a .keyframes array
        for (int i = 0; i < path.nodes.Count; i++)
        {
            float relativeLength = GetRelativeLength(i);
            Vector2 curVelocity = GetVelocity(i);

            // Each component is -1, 0 or +1, depending on whether it rises or falls from the
            // previous node.
            Vector2 direction = new Vector2(-prevVelocity.x.CompareTo(curVelocity.x), -prevVelocity.y.CompareTo(curVelocity.y));
            // An infinite-like tangent makes the curve jump at the key instead of blending, so
            // velocity changes stepwise between segments.
            direction *= float.MaxValue;

            // When the direction changes, a second key is placed at the previous time holding the
            // new value. This creates a sharp step there.
            if (prevVelocity != curVelocity)
            {
                Keyframe keyOld = new Keyframe(prevLength, curVelocity.x, direction.x, 0);
                Keyframe keyyOld = new Keyframe(prevLength, curVelocity.y, direction.y, 0);

                xkeyframes.Add(keyOld);
                ykeyframes.Add(keyyOld);
            }

            Keyframe keyCur = new Keyframe(relativeLength, curVelocity.x, 0, direction.x);
            Keyframe keyyCur = new Keyframe(relativeLength, curVelocity.y, 0, direction.y);
            xkeyframes.Add(keyCur);
            ykeyframes.Add(keyyCur);

            prevVelocity = curVelocity;
            prevLength = relativeLength;
        }

        xcurve.keys = xkeyframes.ToArray();
        ycurve.keys = ykeyframes.ToArray();

        // normalizing the curve so that it 100% value corresponds to max speed
        float maxXValue = NormalizeCurve(xcurve);
        float maxYValue = NormalizeCurve(ycurve);

        // The curves hold normalized values, and the multiplier restores the true speed.
        xVelocityCurve = new ParticleSystem.MinMaxCurve(maxXValue, xcurve);
        yVelocityCurve = new ParticleSystem.MinMaxCurve(maxYValue, ycurve);

        ((ILevelDeserializationListener)this).OnObjectDeserialized();
    }

    // gets the normalized lenght for the point i in array of the path point
    float GetRelativeLength(int i)
    {
        PathPoint2D point = path.nodes[i];
        return point.distanceFromStart / path.lengthOfPath;
    }

    // calucate and returns the velocity in point i in array of the path points
    Vector2 GetVelocity(int i)
    {
        PathPoint2D point = path.nodes[i];
        Vector2 position = point.localPosition;

        // componentVelocity = meters per second/ time in second = > meters per second in one of the axies
        float magnitudeVelocity = path.lengthOfPath / particleSystem2.startLifetime;

        // getting the direction for velocity
        Vector2 dir;
        // The first node has no predecessor, so it uses the direction of the first segment. Every
        // other node uses the segment that ends at it.
        if (i == 0)
        {
            dir = (path.nodes[i + 1].localPosition - position);
        }
        else
        {
            dir = (position - path.nodes[i - 1].localPosition);
        }

        dir.Normalize();

        return dir * magnitudeVelocity;
    }

    // normalizes the animationcurve so that the keyframe with max absolute value is 100% (1.0f)
    float NormalizeCurve(AnimationCurve animationCurve)
    {
        // getting max value and min value key frame
        float maxValue = 0.0f;
        float minValue = 0.0f;

        foreach (Keyframe key in animationCurve.keys)
        {
            if (key.value > maxValue)
                maxValue = key.value;

            if (key.value < minValue)
                minValue = key.value;
        }

        // getting the abolute maximum
        float maxAbsoluteValue = 1.0f;
        // Divides every key by the largest absolute value, but only when that value is above 1.
        // Keys of 6 and -8 become 0.75 and -1, and the method returns 8. Smaller curves are left
        // as they are and the method returns 1.
        if (Mathf.Abs(maxValue) >= Mathf.Abs(minValue))
            maxAbsoluteValue = Mathf.Abs(maxValue);
        else
            maxAbsoluteValue = Mathf.Abs(minValue);

        // normalizing the curve to the maximum value if the value is larger than 1
        if (maxAbsoluteValue > 1)
        {
            // recalcualting the keyframes
            Keyframe[] keys = animationCurve.keys;
            for (int i = 0; i < animationCurve.keys.Length; i++)
            {
                Keyframe key = keys[i];
                keys[i] = new Keyframe(key.time, key.value / maxAbsoluteValue, key.inTangent, key.outTangent);
            }

            animationCurve.keys = keys;

            return maxAbsoluteValue;
        }

        return 1.0f;
    }

    public void OnLevelDeserialized()
    {
    }
}
