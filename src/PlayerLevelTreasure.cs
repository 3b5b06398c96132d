/*
 * Treasure that completes, and counts as unlocked, once the player level reaches requiredLevel.
 * Between Initialize and DeInitialize it listens to the player level manager, and on each level
 * change it marks itself and the treasure manager changed.
 */
using UnityEngine;

/// <summary>
/// Treasure which unlocks at a specific player level.
/// </summary>
[System.Serializable]
public class PlayerLevelTreasure : Treasure
{
    /// <summary>
    /// The level the player has to be in order to unlock this treasure.
    /// </summary>
    public int requiredLevel;

    protected override TreasureType GetTreasureType()
    {
        return TreasureType.PlayerLevel;
    }

    public override bool IsComplete()
    {
        return PlayerLevelManager.instance.GetPlayerLevel() >= requiredLevel;
    }

    public override bool IsUnlocked()
    {
        return IsComplete();
    }

    public override int GetCompletionPercent()
    {
        // A required level of 0 gives 100; otherwise the ratio is clamped, so level 3 of 4 gives
        // 75 and level 6 of 4 gives 100.
        return requiredLevel == 0 ? 100 : Mathf.RoundToInt(Mathf.Clamp01(PlayerLevelManager.instance.GetPlayerLevel() / (float)requiredLevel) * 100f);
    }

    public override string ReplaceInfoWildcards(string text)
    {
        return text.Replace("{level}", requiredLevel.ToString());
    }

    public override string GetCompletionText()
    {
        return requiredLevel.ToString();
    }


    public override void Initialize()
    {
        PlayerLevelManager.instance.Changed += Instance_Changed;
    }

    public override void DeInitialize()
    {
        // Checked for null so teardown still runs when the manager instance no longer exists.
        if (PlayerLevelManager.instance != null)
        {
            PlayerLevelManager.instance.Changed -= Instance_Changed;
        }
    }

    void Instance_Changed(TordeRel.IDependencyObject obj)
    {
        SetChanged();
        TreasureManager.instance.SetChanged();
    }
}
