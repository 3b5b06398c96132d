/*
 * Holds the game's tuning values and fills typed configuration lists from CSV text assets when the
 * singleton initializes. AwakeEx waits for base initialization and then reads each asset in a
 * fixed order through ReadLines, which passes every data row to a callback that builds one entry
 * and appends it. Level rows are sent by their Type column to a creator from a static table, and
 * rows of unknown type or with an empty name are dropped. A parse error is logged, and it stops
 * only the remaining rows of that one file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using TordeRel;
using TordeRel.Math;
using CsvHelper;
using UnityEngine;

public class Configuration : SingletonInitializationBehaviour<Configuration> {
    [TordeRel.CheatGui.CheatGuiDisplayable]
    [Tooltip("The initial amount of premium that a new user gets.")]
    public int initialPremium = 10;

    [TordeRel.CheatGui.CheatGuiDisplayable]
    [Tooltip("The initial amount of energy that a new user gets.")]
    public int initialEnergy = 30;

    [TordeRel.CheatGui.CheatGuiDisplayable]
    public int standardEnergyRegenerationSeconds = 5 * 60;

    [TordeRel.CheatGui.CheatGuiDisplayable]
    [UnityEngine.Serialization.FormerlySerializedAs("baseEnergy")]
    public int maximumBaseEnergy = 20;

    [TordeRel.CheatGui.CheatGuiDisplayable]
    public int energyShopBoostPackageValue = 30;

    [TordeRel.CheatGui.CheatGuiDisplayable]
    public int levelRetries = 4;

    [TordeRel.CheatGui.CheatGuiDisplayable]
    public int buyKeysAmount = 3;

    [TordeRel.CheatGui.CheatGuiDisplayable]
    public int buyKeysCosts = 100;

    [TordeRel.CheatGui.CheatGuiDisplayable]
    public int specialTrophyUnlockLevelThreshold = 15;

    [TordeRel.CheatGui.CheatGuiDisplayable]
    public int keysThresholdToEnterMinigameOnLevelExit = 3;

    [SerializeField]
    public string version;

    [SerializeField]
    TextAsset levelPackageConfigurationsFile;

    [SerializeField]
    TextAsset levelConfigurationsFile;

    [SerializeField]
    TextAsset friendInviteRewardConfigurationFile;

    [SerializeField]
    TextAsset otherCostsConfigurationFile;

    [SerializeField]
    TextAsset coinPackageConfigurationFile;

    [SerializeField]
    TextAsset miniGameRewardProbabilityFile;

    [SerializeField]
    TextAsset playerLevelDefinitionFile;

    [SerializeField]
    TextAsset rewardedVideoConfigurationsFile;

    public bool disableGamersNetwork = false;

    public List<LevelPackageConfigEntry> levelPackageConfigurations = new List<LevelPackageConfigEntry>();

    public List<TargetConfigEntry> levelConfigurations = new List<TargetConfigEntry>();

    public List<OtherCostConfiguration> otherCostConfigurations = new List<OtherCostConfiguration>();

    public List<IAPPackageConfiguration> iAPPackageConfigurations = new List<IAPPackageConfiguration>();

    public List<FriendInviteRewardConfiguration> friendInviteRewardConfigurations = new List<FriendInviteRewardConfiguration>();

    public ProbabilityList<MiniGameRewardDefinition> miniGameRewardProbabilityList = new ProbabilityList<MiniGameRewardDefinition>();

    public List<PlayerLevelDefinition> playerLevelDefinitions = new List<PlayerLevelDefinition>();

    public List<RewardedVideoConfiguration> rewardedVideoConfigurations = new List<RewardedVideoConfiguration>();

    public const string hintCostName = "Hint";
    public const string energyRefillCostName = "EnergyRefill";
    public const string checkpointCostName = "Checkpoint";

    /// <summary>
    /// Maps each supported target type to the constructor for its entry class. A type that is
    /// missing here makes CreateLevelConfigEntry log it and return null.
    /// </summary>
    static Dictionary<TargetInfo.TargetType, Func<CsvReader, TargetConfigEntry>> levelConfigEntryCreators = new Dictionary<TargetInfo.TargetType, Func<CsvReader, TargetConfigEntry>> {
        {TargetInfo.TargetType.LEVEL, csvReader => new LevelTargetConfigEntry(csvReader)},
        {TargetInfo.TargetType.STORY, csvReader => new StoryTargetConfigEntry(csvReader)},
        {TargetInfo.TargetType.BARRIER, csvReader => new BarrierTargetConfigEntry(csvReader)},
        {TargetInfo.TargetType.REWARD, csvReader => new RewardTargetConfigEntry(csvReader)}
    };

    /// <summary>
    /// The cheat-GUI hooks only overwrite the matching public field; nothing is recomputed here.
    /// </summary>
    [TordeRel.CheatGui.CheatGuiInvokable]
    void setEnergyRegenerationSeconds(int standardEnergyRegenerationSeconds) {
        this.standardEnergyRegenerationSeconds = standardEnergyRegenerationSeconds;
    }

    [TordeRel.CheatGui.CheatGuiInvokable]
    void SetMaximumEnergy(int energy) {
        maximumBaseEnergy = energy;
    }

    [TordeRel.CheatGui.CheatGuiInvokable]
    void setLevelRetries(int levelRetries) {
        this.levelRetries = levelRetries;
    }

    protected override IEnumerable AwakeEx() {

        // The version is logged before waiting on base.AwakeEx, so it prints first during startup.
        Debug.Log("Application version: " + version);

        yield return base.AwakeEx();

        // Parse failures are caught inside each ReadLines call, so later files are still read when
        // an earlier one fails.
        ReadLines(
            levelPackageConfigurationsFile,
            csvReader => levelPackageConfigurations.Add(new LevelPackageConfigEntry(csvReader)));
        
        ReadLines(
            levelConfigurationsFile,
            csvReader => AddLevelConfiguration(levelConfigurations, csvReader));

        ReadLines(
            otherCostsConfigurationFile,
            csvReader => otherCostConfigurations.Add(new OtherCostConfiguration(csvReader))
            );

        // The lambda captures currencyType and passes it by ref, so one variable carries over from
        // row to row. Whatever a constructor writes to it becomes the starting value for the next
        // row, and the first row starts from 1.
        int currencyType = 1;
        ReadLines(
            coinPackageConfigurationFile,
            csvReader => iAPPackageConfigurations.Add( new IAPPackageConfiguration(csvReader, ref currencyType))
            );


        ReadLines(
            friendInviteRewardConfigurationFile,
            csvReader => friendInviteRewardConfigurations.Add( new FriendInviteRewardConfiguration(csvReader))
            );

        // Mini-game rewards go into a probability list, and each reward is paired with the
        // probability value read from its own row.
        ReadLines(
            miniGameRewardProbabilityFile,
            csvReader => MinigameProbabilityParser(csvReader)
            );

        ReadLines(
            playerLevelDefinitionFile,
            CsvReader => playerLevelDefinitions.Add( new PlayerLevelDefinition(CsvReader))
            );

        ReadLines(
            rewardedVideoConfigurationsFile,
            CsvReader => rewardedVideoConfigurations.Add( new RewardedVideoConfiguration(CsvReader))
            );
    }

    void MinigameProbabilityParser(CsvReader reader) {
        double probability;
        // The return value is ignored, so a missing or unparsable probability column does not skip
        // the row. The reward is still added with whatever TryGetField left in probability.
        reader.TryGetField("probability", out probability);
        miniGameRewardProbabilityList.Add(new MiniGameRewardDefinition(reader), probability);
    }

    public static void AddLevelConfiguration(List<TargetConfigEntry> levelConfigurations, CsvReader csvReader) {
        TargetConfigEntry levelConfigEntry = CreateLevelConfigEntry(csvReader);
        // Rows whose type has no creator (null), and entries built with an empty name, never reach
        // the list.
        if (levelConfigEntry != null && !levelConfigEntry.name.Equals(string.Empty)) {
            levelConfigurations.Add(levelConfigEntry);
        }
    }

    static TargetConfigEntry CreateLevelConfigEntry(CsvReader csvReader) {
        // Get type
        TargetInfo.TargetType type;
        // The Type column decides which creator in levelConfigEntryCreators builds the entry.
        csvReader.SafeTryGetEnum("Type", out type);

        Func<CsvReader, TargetConfigEntry> entryCreator;
        // An unknown type is logged and yields null, which AddLevelConfiguration treats as a row
        // to skip.
        if (!levelConfigEntryCreators.TryGetValue(type, out entryCreator)) {
            Debug.Log("Invalid target type defined " + type );
            return null;
        }

        return entryCreator.Invoke(csvReader);
    }

    static void ReadLines(TextAsset textAsset, Action<CsvReader> readLine) {
        ReadLines(textAsset.bytes, readLine);
    }

    /// <summary>
    /// Calls readLine once per data row; the header row is read first, so field lookups by name
    /// work inside the callback.
    /// </summary>
    public static void ReadLines(byte[] bytes, Action<CsvReader> readLine) {
        // Any exception while opening or reading is logged and ends reading for this data. Rows
        // already passed to readLine stay in whatever lists the callback filled.
        try {
            using (MemoryStream memoryStream = new MemoryStream(bytes)) {
                using (StreamReader streamReader = new StreamReader(memoryStream, Encoding.UTF8)) {
                    using (var csvReader = new CsvReader(streamReader)) {
                        // The first Read loads the header row and ReadHeader records its column
                        // names. The loop's Read then advances to each data row, so readLine never
                        // sees the header.
                        csvReader.Read();
                        csvReader.ReadHeader();
                        while (csvReader.Read()) {
                            readLine(csvReader);
                        }
                    }
                }
            }
        } catch (Exception exception) {
            Debug.LogError("Could not load configuration! Reason: " + exception);
        }
    }
}
