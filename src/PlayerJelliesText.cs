/*
 * Gives a PlayerLevelManager-driven UIText the text "collected/needed", for example 12/40, from
 * the jellies collected this level and the maximum needed for the next level.
 */
using TordeRel;
using UnityEngine;
using TMPro;

public class PlayerJelliesText : UIText<PlayerLevelManager>
{
    readonly GarbageFreeStringBuilder garbageFreeStringBuilder=new GarbageFreeStringBuilder(64);
    protected override string GetText(PlayerLevelManager service)
    {
        // Resetting Length reuses the same builder on every call instead of creating a new one.
        garbageFreeStringBuilder.Length=0;
        garbageFreeStringBuilder.Append(service.GetCollectedJelliesThisLevel());
        garbageFreeStringBuilder.Append("/");
        garbageFreeStringBuilder.Append(service.GetMaxNeededJelliesForNextLevel());
        return garbageFreeStringBuilder.ToString();
    }
}
