/*
 * Drives this mesh's material alpha from the fadeAlpha curve while the character's collider
 * overlaps this trigger. Entering moves curTime forward along the curve, and exiting moves it back
 * toward zero. AwakeEx sets up the CharacterPhysics service and a per-object material copy, which
 * OnDestroyEx destroys.
 */
using TordeRel;
using UnityEngine;
using System.Collections;

[SerializeWithLevel]
public class VanishOnOverlap : LevelStateListeningInitializationBehaviour
{
    enum Fade
    {
        FadeIn,
        FadeOut,
        Stay,
    }

    [SerializeFieldWithLevelAttribute]
    public AnimationCurve fadeAlpha;
    public float curTime;

    Fade fade = Fade.Stay;
    Renderer render;
    Color col;
    CharacterPhysics charPhysics;
    Material material;
    
    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
        base.AwakeEx(),
        GetService(ref charPhysics)
        );

        render = GetComponent<MeshRenderer>();
        // Copying the shared material keeps alpha changes from reaching other renderers that use
        // the asset.
        material = Instantiate(render.sharedMaterial);
        render.sharedMaterial = material;
        col = Color.white;
        material.color = col;
        
    }

    protected override void OnDestroyEx()
    {
        base.OnDestroyEx();
        Object.Destroy(material);
    }

    void Update()
    {
        if(fade != Fade.Stay)
        {
            if(fade == Fade.FadeIn)
            {
                curTime += Time.deltaTime;
            }
            else if(fade == Fade.FadeOut)
            {
                curTime -= Time.deltaTime;
            }

            // For example, with the last key at 0.5, a curTime of 0.48 plus 0.05 clamps to 0.5.
            curTime = Mathf.Clamp(curTime, 0, fadeAlpha.keys[fadeAlpha.keys.Length - 1].time);
            col.a = fadeAlpha.Evaluate(curTime);
            material.color = col;
            // Exact equality holds because the clamp assigns the bound itself, and reaching either
            // end stops updates until the next trigger event.
            if(curTime == 0 || curTime == fadeAlpha.keys[fadeAlpha.keys.Length - 1].time )
            {
                fade = Fade.Stay;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if(coll == charPhysics.characterCollider)
        {
            fade = Fade.FadeIn;
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll == charPhysics.characterCollider)
        {
            fade = Fade.FadeOut;
        }

    }
}
