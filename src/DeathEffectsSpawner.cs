/*
 * Spawns a visual effect and plays death sounds when the character dies. The effect is picked by
 * matching its death type against the level state manager's last death information. Every listed
 * prefab is preloaded through Poolable during awake.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;

public class DeathEffectsSpawner : LevelStateListeningInitializationBehaviour {
    public List<DeathEffect> effects = new List<DeathEffect>();

    protected override IEnumerable AwakeEx() {
        foreach(DeathEffect death in this.effects)
        {
            Poolable.Preload(death.prefab);
        }
        return base.AwakeEx();
    }

    public override void OnCharacterDies() {
        base.OnCharacterDies();
        // Only the first entry with a matching type is used; if none matches, nothing is spawned
        // and no sound plays.
        DeathEffect deathEffect = this.effects.FirstOrDefault((DeathEffect x) => x.typeOfDeath == this.levelStateManager.lastDeathInformation.deathType);
        if (deathEffect != null)
        {
            // The effect has no parent, sits at the death position, and has its up axis aligned
            // with the death normal.
            GameObjectHelper.Instantiate(deathEffect.prefab, null, this.levelStateManager.lastDeathInformation.deathPosition, Quaternion.LookRotation(Vector3.forward, this.levelStateManager.lastDeathInformation.deathNormal));

            if (deathEffect.typeOfDeath == CharacterDeathInformation.TypeOfDeath.Buzzsaw)
                AudioController.Play("buzzsaw_cut", transform);


            AudioController.Play("death_hit", transform);
            AudioController.Play("death_poof", transform);
        }
    }
}
