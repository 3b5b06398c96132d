/*
 * Keeps one child instance of a prefab taken from the currently bound character, and replaces it
 * when the binding switches to a different character. The prefabType field selects which of the
 * character's prefab fields is used. Awake waits for the character binding service. After that,
 * each service change that touches the binding calls UpdateInstance, which destroys the old
 * instance and builds the new one.
 */
using TordeRel;
using System.Collections;
using UnityEngine;

public class InstantiateCharacterPrefab : InitializationBehaviour {
    /// <summary>
    /// The implicit values run on from the explicit ones: Sticky 3, Fail 4, Sleeping 5, Win 6,
    /// Selected 7, then SkillMove 9 and Egg 10. Skill has no case in GetPrefab, so it yields no
    /// instance.
    /// </summary>
    public enum PrefabTypeEnum
    {
        Skill = 1,
        SelectedLevelNode = 2,
        Sticky,
        Fail,
        Sleeping,
        Win,
        Selected,
        SkillMove = 9,
        Egg
    }

    private IBinding<Character> characterBinding;

    public PrefabTypeEnum prefabType = PrefabTypeEnum.Selected;

    private GameObject instance;

    /// <summary>
    /// -1 means no instance exists; the field is compared with the bound character's Id so the same
    /// character is not rebuilt.
    /// </summary>
    private int instantiatedCharacterID = -1;

    protected override IEnumerable AwakeEx() {
        yield return WaitAll(base.AwakeEx(), GetService(ref this.characterBinding, retry: true));
    }

    protected override void OnServiceChanged() {
        base.OnServiceChanged();
        if (this.HasChanged(characterBinding))
        {
            this.UpdateInstance();
        }
    }

    private void UpdateInstance() {
        if (this.characterBinding.Data.Id == this.instantiatedCharacterID)
        {
            return;
        }
        if (this.instance != null)
        {
            Object.Destroy(this.instance);
            this.instance = null;
            // Resetting to -1 before looking up the prefab means that if no prefab is found, a
            // later change for the same character tries again.
            this.instantiatedCharacterID = -1;
        }
        GameObject prefab = this.GetPrefab();
        if (prefab != null)
        {
            using (Initializer.Lock())
            {
                this.instance = GameObjectHelper.Instantiate(prefab, base.transform);
                // The Id is recorded only when an instance was actually created.
                this.instantiatedCharacterID = this.characterBinding.Data.Id;
            }
        }
    }

    /// <summary>
    /// Returns null for Skill or for any value without a case.
    /// </summary>
    private GameObject GetPrefab() {
        GameObject result = null;
        switch (prefabType)
        {
            case PrefabTypeEnum.SelectedLevelNode:
                result = this.characterBinding.Data.selectedLevelNodePrefab;
                break;
            case PrefabTypeEnum.Sticky:
                result = this.characterBinding.Data.stickyPrefab;
                break;
            case PrefabTypeEnum.Fail:
                result = this.characterBinding.Data.failPrefab;
                break;
            case PrefabTypeEnum.Sleeping:
                result = this.characterBinding.Data.sleepingPrefab;
                break;
            case PrefabTypeEnum.Win:
                result = this.characterBinding.Data.winPrefab;
                break;
            case PrefabTypeEnum.Selected:
                result = this.characterBinding.Data.selectedPrefab;
                break;
            case PrefabTypeEnum.SkillMove:
                result = this.characterBinding.Data.skillMovePrefab;
                break;
            case PrefabTypeEnum.Egg:
                result = this.characterBinding.Data.eggPrefab;
                break;
        }
        return result;
    }
}
