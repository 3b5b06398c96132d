/*
 * Tracks the player's energy, held in an EnergyProfile service, and regenerates it over time from
 * the profile's timestamp. Awake credits the energy earned since that timestamp, and Update
 * repeats this each frame while energy is below maximum. Spending and granting go through the
 * profile. Successful changes, and changes the profile reports itself, call SetChanged so that
 * watchers of this manager refresh.
 */
using UnityEngine;
using TordeRel;
using System;
using System.Collections;
using TordeRel.CheatGui;
using System.Collections.Generic;
using Cursor = TordeRel.CheatGui.Cursor;

public class EnergyManager : SingletonInitializationBehaviour<EnergyManager> {
    private EnergyProfile energyProfile;

    [CheatGuiDisplayable(true, true)]
    public int energy { get { return this.energyProfile.energy; } }

    /// <summary>
    /// Seconds until the next regenerated unit, or -1 when energy is full; the result is clamped at
    /// 0 if a whole period has passed but Update has not yet credited it.
    /// </summary>
    public int timeTillNextFreeEnergyInSeconds
    {
        get
        {
            if (this.energyProfile.energy >= this.energyProfile.maximumEnergy)
            {
                return -1;
            }
            return Mathf.Max(this.energyRegenerationDurationInSeconds - this.currentTimeSinceEnergyModificationInSeconds, 0);
        }
    }

    public bool IsMaxEnergyBonusShopPackageBought()
    {
        return this.energyProfile.maxEnergyBonusShopPackageBought;
    }

    public void BuyMaxEnergyBonusShopPackage() {
        this.energyProfile.maxEnergyBonusShopPackageBought = true;
        SetChanged();
    }

    public float percentTimeTillNextEnergy { get {
            if (IsEnergyFull()) {
                return 1.0f;
            }
            // Fraction of the current period already elapsed: a duration of 300 with 120 s
            // remaining gives (300 - 120) / 300 = 0.6, and the float cast keeps the division from
            // truncating to 0.
            return (energyRegenerationDurationInSeconds - timeTillNextFreeEnergyInSeconds) / (float) (energyRegenerationDurationInSeconds);
	    }
    }

    public string timeTillNextFreeEnergyAsFormatedString { get { return GetTimeString(timeTillNextFreeEnergyInSeconds); } }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
    protected override System.Collections.IEnumerable AwakeEx() {
        yield return WaitAll(base.AwakeEx(), GetService(ref this.energyProfile));
        this.RecalcEnergyOverTime();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(this.energyProfile))
        {
            SetChanged();
        }
    }

    public int maximumEnergy { get { return energyProfile.maximumEnergy; } }
    public int energyRegenerationDurationInSeconds { get { return Configuration.instance.standardEnergyRegenerationSeconds; } }
    /// <summary>
    /// Whole seconds since the profile's timestamp, or -1 while energy is at or above maximum.
    /// </summary>
    private int currentTimeSinceEnergyModificationInSeconds {
        get {
            if (energyProfile.energy >= energyProfile.maximumEnergy) {
                return -1;
            }
            TimeSpan diff = DateTime.UtcNow - this.energyProfile.energyTimestamp;
            // A timestamp ahead of the current UTC time, as after the device clock moves back, is
            // reset to now and counts as zero elapsed seconds.
            if (diff.TotalSeconds < 0) {
                Debug.Log("TimeStamp in future! Cheat!");
                this.energyProfile.energyTimestamp = DateTime.UtcNow;
                return 0;
            }
            return (int) diff.TotalSeconds;
        }
    }

    /// <summary>
    /// Converts elapsed time into whole energy units, capped by the room left below maximum: a
    /// duration of 300, 700 s elapsed and energy 2 of 5 give min(2, 3) = 2.
    /// </summary>
    private void RecalcEnergyOverTime() {
        int numberOfEnergyToCredit = Mathf.Min((currentTimeSinceEnergyModificationInSeconds / this.energyRegenerationDurationInSeconds), this.energyProfile.maximumEnergy - this.energyProfile.energy);
        // A negative count only arises when energy exceeds maximum; the timestamp is then
        // restarted at now before the count is recomputed.
        if (numberOfEnergyToCredit < 0) {
            this.energyProfile.energyTimestamp = DateTime.UtcNow;
            numberOfEnergyToCredit = Mathf.Min((currentTimeSinceEnergyModificationInSeconds / this.energyRegenerationDurationInSeconds), this.energyProfile.maximumEnergy - this.energyProfile.energy);
        }
        if (numberOfEnergyToCredit > 0) {
           this.energyProfile.IncreaseEnergy(numberOfEnergyToCredit, true, GameTracker.ResourceLocation.TimedEnergyRefill); 
           // The timestamp is moved back by the leftover seconds so partial progress carries over:
           // in the example 700 % 300 = 100, so the next unit is due 200 s later.
           this.energyProfile.energyTimestamp = DateTime.UtcNow.AddSeconds(-(this.currentTimeSinceEnergyModificationInSeconds % this.energyRegenerationDurationInSeconds));
           numberOfEnergyToCredit = 0;

           this.SetChanged();
        }
    }

    private void Update() {
        if (!this.IsEnergyFull()) {
            this.RecalcEnergyOverTime();
        }
    }

    public bool HasEnergy(int amount)
    {
        return this.energy >= amount;
    }

    public bool UseEnergy(int amount, bool forceDecrease, GameTracker.ResourceLocation resourceLocation)
    {
        // Spending zero succeeds at once; otherwise the profile decides, and only a successful
        // decrease marks this manager changed.
        if (amount == 0)
        {
            return true;
        }
        if (this.energyProfile.DecreaseEnergy(amount, forceDecrease, resourceLocation))
        {
            this.SetChanged();
            return true;
        }

        return false;
    }

    public bool IsEnergyFull() {
        return this.energyProfile.energy >= this.energyProfile.maximumEnergy;
    }

    public void IncreaseCustomAmountEnergy(int amount, GameTracker.ResourceLocation resourceLocation)
    {
        this.energyProfile.IncreaseEnergy(amount, false, resourceLocation);
        this.SetChanged();
    }

    public static string GetTimeString(float sec)
    {
        return StringFormatFunctions.getTimeStringForce0Values(sec * 1000, 2, false, true, true, false, false, true);
    }

    public void CollectMaxEnergyPlus1Package(GameTracker.ResourceLocation resourceLocation)
    {
        this.energyProfile.MaxEnergyPlus1PackageCollected();
    }

    [CheatGuiCustomContent]
    private Cursor DrawValueButtons(Cursor cursor, bool isRenderPass)
    {
        // Each amount gets one row, split into a minus button on the left and a plus button on the
        // right; rows are allocated on every pass, but buttons are only drawn and handled on the
        // render pass.
        var values = new[] { 1, 10, 30 };
        for (int i = 0; i < values.Length; i++)
        {
            var rect = cursor.Allocate(CheatGui.buttonHeight);
            rect.width /= 2;

            if (isRenderPass)
            {
                int amount = values[i];
                string amountStr = amount.ToString();
                if (GUI.Button(rect, "-" + amountStr, CheatGui.buttonStyle))
                {
                    UseEnergy(amount, true, GameTracker.ResourceLocation.CheatGuiSink);
                }
                rect.x += rect.width;

                if (GUI.Button(rect, "+" + amountStr, CheatGui.buttonStyle))
                {
                    IncreaseCustomAmountEnergy(amount, GameTracker.ResourceLocation.CheatGuiSource);
                }
            }

        }
        return cursor;
    }
}
