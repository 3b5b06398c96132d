/*
 * Describes one reward: an id string is parsed into a typed config entry, and the reward records
 * when it was created and how it is collected. Collect stores the collection context on the reward
 * itself before passing it to RewardManager, so that context travels with the object. Serialize
 * writes the whole object to an XML string.
 */
using System;
using System.Collections.Generic;
using TordeRel;
using UnityEngine;

[System.Serializable]
public class Reward : DependencyObject
{
  /// <summary>
  /// Maps each RewardType to a header string key; all eight enum values have an entry.
  /// </summary>
  [NonSerialized]
  public static Dictionary<Reward.RewardType, string> headerLokaStrings = new Dictionary<Reward.RewardType, string>()
  {
    {
      Reward.RewardType.Character,
      "LC_NewCharHeader"
    },
    {
      Reward.RewardType.CharacterEgg,
      "LC_EggBigHeader"
    },
    {
      Reward.RewardType.Energy,
      "LC_EnergyBigHeader"
    },
    {
      Reward.RewardType.Jellies,
      "LC_LumsBigHeader"
    },
    {
      Reward.RewardType.Key,
      "LC_KeysBigHeader"
    },
    {
      Reward.RewardType.MaxEnergyPlus1,
      "LC_MaxEnergyBigHeader"
    },
    {
      Reward.RewardType.Premium,
      "LC_GemsBigHeader"
    },
    {
      Reward.RewardType.PuzzleTile,
      "LC_PuzzleBigHeader"
    }
  };
  public string rewardId;
  public RewardConfigEntry config;
  /// <summary>
  /// Both constructors overwrite the -1 default with the local creation time in DateTime.ToBinary
  /// form.
  /// </summary>
  public long timestamp = -1L;
  public List<object> additionalData = new List<object>();
  public RewardManager.RewardContainerType prefabContainerType;
  public GameTracker.ResourceLocation resourceLocation;
  public SerializedUngatheredReward.CollectionRequirementType requirementType;
  public bool silent;

  /// <summary>
  /// Leaves rewardId and config unset; only the string constructor parses an id.
  /// </summary>
  public Reward()
  {
    this.timestamp = DateTime.Now.ToBinary();
  }

  public Reward(string rewardId)
  {
    this.rewardId = rewardId;
    this.timestamp = DateTime.Now.ToBinary();
    this.ParseRewardData();
  }

  private void ParseRewardData()
  {
    // The id is split on underscores. The first part picks the config type and the later parts are
    // integers; for example, PT_4_2 gives a puzzle tile entry with arguments 4 and 1.
    string[] idParts = this.rewardId.Split('_');
    switch (idParts[0])
    {
      case "EGG":
        this.config = new CharacterEggRewardConfigEntry(int.Parse(idParts[1]));
        return;
      case "CHAR":
        this.config = new CharacterRewardConfigEntry(int.Parse(idParts[1]));
        return;
      case "PREMIUM":
        this.config = new PremiumRewardConfigEntry(int.Parse(idParts[1]));
        return;
      case "JELLIES":
        this.config = new JelliesRewardConfigEntry(int.Parse(idParts[1]));
        return;
      case "PT":
        // The second number is passed one lower than it appears in the id.
        this.config = new PuzzleTileRewardConfigEntry(int.Parse(idParts[1]), int.Parse(idParts[2]) - 1);
        return;
      case "ENERGY":
        this.config = new EnergyRewardConfigEntry(int.Parse(idParts[1]));
        return;
      case "MENERGY":
        // Only the prefix is read; any parts after MENERGY are ignored.
        this.config = new MaxEnergyPlus1RewardConfigEntry();
        return;
      case "KEY":
        this.config = new KeyRewardConfigEntry(int.Parse(idParts[1]));
        return;
    }
    // An unknown prefix only logs an error and leaves config null. A non-numeric or missing number
    // part throws instead, from int.Parse or from the array index.
    UnityEngine.Debug.LogError("Unable to parse Reward " + this.rewardId);
  }

  public Reward.RewardType GetRewardType()
  {
    return this.config.GetRewardType();
  }

  public void Collect(RewardManager.RewardContainerType prefabContainerType, GameTracker.ResourceLocation resourceLocation, SerializedUngatheredReward.CollectionRequirementType requirementType = SerializedUngatheredReward.CollectionRequirementType.None, bool silent = false)
  {
    this.prefabContainerType = prefabContainerType;
    this.resourceLocation = resourceLocation;
    this.requirementType = requirementType;
    this.silent = silent;
    // Only minigame, reward target and treasure collections play the unlock sound.
    if (resourceLocation == GameTracker.ResourceLocation.MinigameReward || resourceLocation == GameTracker.ResourceLocation.RewardTarget || resourceLocation == GameTracker.ResourceLocation.TreasureReward)
      AudioController.Play("unlock_door");
    SingletonInitializationBehaviour<RewardManager>.instance.CollectReward(this, requirementType);
  }

  public string Serialize()
  {
    return XmlFileReader.SerializeObjectToXmlString<Reward>(this);
  }

  public enum RewardType
  {
    PuzzleTile,
    CharacterEgg,
    Character,
    Premium,
    Jellies,
    Energy,
    MaxEnergyPlus1,
    Key,
  }
}
