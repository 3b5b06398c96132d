/*
 * Keeps the player's premium currency balance, reading and writing it through the premium1 value
 * inside the Profile's serialized resources. AwakeEx waits for Profile and GameTracker, then
 * borrows the resources object, reports the starting balance and hooks unlock-code grants.
 * IncreasePremium and DecreasePremium change the stored value, raise PremiumOffset with the signed
 * change, report it to GameTracker and mark the component changed. A cheat GUI panel drives both
 * methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.CompilerServices;
using TordeRel;
using TordeRel.CheatGui;
using Cursor = TordeRel.CheatGui.Cursor;

public class PremiumProfile : SingletonInitializationBehaviour<PremiumProfile> {
    [System.NonSerialized]
    SerializedResources serializedResources;
    GameTracker gameTracker;

    public event Profile.OffsetHandler PremiumOffset;

    [TordeRel.CheatGui.CheatGuiDisplayable(true, true)]
    public int premium1 {
        get {
            int tmp;
            // Get reports whether a value was read; when it returns false the balance reads as 0
            // instead of failing.
            return serializedResources.premium1.Get(out tmp) ? tmp : 0;
        }
        private set {
            this.serializedResources.premium1.Set(value);
        }
    }

    protected override IEnumerable AwakeEx() {
        var profile = default(Profile);

        yield return
            InitializationBehaviour.WaitAll(
                base.AwakeEx(),
                GetService<Profile>(out profile),
                GetService(out gameTracker)
            );

        // Note: Until here it has been stored in a variable for the component so it can be used here.
        //       The ingame profile only exists once the Profile Component has run through it's AwakeEx!
        serializedResources = profile.serializedProfile.serializedResources;
        this.gameTracker.TrackInitialPremium(this.premium1);
        // Unlock-code grants for currency 0 go straight through the private setter, so unlike
        // IncreasePremium they raise no PremiumOffset, send no GameTracker event and do not call
        // SetChanged.
        TordeRel.UnlockCode.ServiceCodeHandler.CurrencyGiven += (int currency, int amount) => { if (currency == 0) { premium1 += amount; } };
    }

    public void IncreasePremium(int amount, GameTracker.ResourceLocation resourceLocation) {
        if (amount == 0) return;
        if (amount < 0) throw new ArgumentException();

        this.serializedResources.premium1.Set(premium1 + amount);

        if (PremiumOffset != null)
            PremiumOffset(+amount);

        gameTracker.TrackResourceReceived(GameTracker.ResourceType.Premium, amount, resourceLocation);
        SetChanged();
    }

    public void DecreasePremium(int amount, GameTracker.ResourceLocation resourceLocation) {
        // The balance check comes first: with premium1 at 50, asking for 60 throws, 0 returns
        // early, and 20 goes on.
        if (amount > premium1) throw new InvalidOperationException();
        if (amount == 0) return;
        if (amount < 0) throw new ArgumentException();
        // The amount is positive by now, so this turns it into the signed change: 20 out of 50
        // becomes -20, newPremium is 30, and Mathf.Max keeps the result from going below zero.
        if (amount > 0) amount = -amount;

        int oldPremium = premium1;
        int newPremium = Mathf.Max(oldPremium + amount, 0);
        
        this.serializedResources.premium1.Set(newPremium);

        int deltaPremium = newPremium - oldPremium;
        if (PremiumOffset != null)
            PremiumOffset(deltaPremium);

        // Tracking expects a positive value therefore we need to switch it here
        gameTracker.TrackResourceSpent(GameTracker.ResourceType.Premium, Mathf.Abs(deltaPremium), resourceLocation);
        SetChanged();
    }

    [CheatGuiCustomContent]
    Cursor DrawValueButtons(Cursor cursor, bool isRenderPass) {
        var valueShortcuts = new int[] { 1, 10, 100 };
        for (int i = 0; i < valueShortcuts.Length; i++) {
            var rect = cursor.Allocate(CheatGui.buttonHeight);
            rect.width /= 2;
            if (isRenderPass) {
                var val = valueShortcuts[i];
                var str = val.ToString();

                if (GUI.Button(rect, "-" + str, CheatGui.buttonStyle))
                    DecreasePremium(Mathf.Min(val, premium1), GameTracker.ResourceLocation.CheatGuiSink);

                rect.x += rect.width;

                if (GUI.Button(rect, "+" + str, CheatGui.buttonStyle))
                    IncreasePremium(val, GameTracker.ResourceLocation.CheatGuiSource);
            }
        }
        return cursor;
    }
}
