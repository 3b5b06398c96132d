/*
 * Animates a per-object copy of the renderer's material when a named switch changes. After getting
 * the switch system and the switch, it registers OnSwitch; each call stops any running animation,
 * resets the shared time to zero and plays the on or off curve over unscaled time. Each frame
 * writes _FadeValue, and the curve's last key value is written at the end. The material copy is
 * destroyed with the object.
 */
using TordeRel;
using System.Collections;
using System.Linq;
using UnityEngine;

public class CableSwitchListener : InitializationBehaviour
{
    private SwitchSystem switchSystem;
    public AnimationCurve switchOnAnimation;
    public AnimationCurve switchOffAnimation;

    private float curTime;
    private TordeRel.Coroutines.CustomCoroutines.CoroutineEx curveAnimationRoutine;
    private float onAnimationDuration;
    private float offAnimationDuration;
    private Material material;

    private Switch listenSwitch;

    protected override IEnumerable AwakeEx()
    {
        yield return WaitAll
            (
                base.AwakeEx(),
                GetService(ref switchSystem),
                GetService(ref listenSwitch)
            );

        // Each duration is the time of the curve's last key; a curve with no keys throws here.
        onAnimationDuration = switchOnAnimation.keys.Last().time;
        offAnimationDuration = switchOffAnimation.keys.Last().time;

        Renderer renderer = GetComponent<Renderer>();
        // A copy, so fading this cable leaves other objects sharing the material unchanged.
        material = Instantiate(renderer.sharedMaterial);
        renderer.material = material;

        switchSystem.RegisterOnSwitch(listenSwitch.switchName, OnSwitch);
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        Destroy(material);
    }

    protected void OnSwitch(bool on)
    {
        curTime = 0;

        if (curveAnimationRoutine != null)
            curveAnimationRoutine.Stop();

        curveAnimationRoutine = StartCoroutine(on ? onRoutine() : offRoutine());
    }

    private IEnumerable onRoutine()
    {
        while (curTime < onAnimationDuration)
        {
            Fade(switchOnAnimation.Evaluate(curTime));

            curTime += Time.unscaledDeltaTime;

            yield return null;
        }

        Fade(switchOnAnimation.keys.Last().value);

        curveAnimationRoutine = null;
    }

    private IEnumerable offRoutine()
    {
        while (curTime < offAnimationDuration)
        {
            Fade(switchOffAnimation.Evaluate(curTime));

            curTime += Time.unscaledDeltaTime;

            yield return null;
        }

        Fade(switchOffAnimation.keys.Last().value);

        curveAnimationRoutine = null;
    }

    private void Fade(float t)
    {
        material.SetFloat("_FadeValue", t);
    }
}
