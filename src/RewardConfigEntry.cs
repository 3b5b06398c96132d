/*
 * Gives each reward kind its own entry class. Each class reports its kind through GetRewardType
 * and holds only the figures that kind needs: a count, a character id, or a puzzle and tile id.
 */
using System.Xml.Serialization;

/// <summary>
/// What a reward grants, parsed from its id (e.g. "PREMIUM_50"); kept with the reward when it is
/// stored as XML, hence the public fields and parameterless constructors.
/// </summary>
[XmlInclude(typeof(PremiumRewardConfigEntry)), XmlInclude(typeof(KeyRewardConfigEntry)), XmlInclude(typeof(EnergyRewardConfigEntry)),
 XmlInclude(typeof(JelliesRewardConfigEntry)), XmlInclude(typeof(CharacterRewardConfigEntry)), XmlInclude(typeof(CharacterEggRewardConfigEntry)),
 XmlInclude(typeof(MaxEnergyPlus1RewardConfigEntry)), XmlInclude(typeof(PuzzleTileRewardConfigEntry))]
public abstract class RewardConfigEntry
{
	/// <summary>
	/// Each subclass returns one fixed kind, so a caller can switch on it before casting to read
	/// the fields.
	/// </summary>
	public abstract Reward.RewardType GetRewardType();
}

public class PremiumRewardConfigEntry : RewardConfigEntry
{
	/// <summary>
	/// A count of premium currency to grant. Key, Energy and Jellies entries hold the same field,
	/// so only the kind tells these currencies apart.
	/// </summary>
	public int amount;

	public PremiumRewardConfigEntry() { }

	public PremiumRewardConfigEntry(int amount) { this.amount = amount; }

	public override Reward.RewardType GetRewardType() { return Reward.RewardType.Premium; }
}

public class KeyRewardConfigEntry : RewardConfigEntry
{
	public int amount;

	public KeyRewardConfigEntry() { }

	public KeyRewardConfigEntry(int amount) { this.amount = amount; }

	public override Reward.RewardType GetRewardType() { return Reward.RewardType.Key; }
}

public class EnergyRewardConfigEntry : RewardConfigEntry
{
	public int amount;

	public EnergyRewardConfigEntry() { }

	public EnergyRewardConfigEntry(int amount) { this.amount = amount; }

	public override Reward.RewardType GetRewardType() { return Reward.RewardType.Energy; }
}

public class JelliesRewardConfigEntry : RewardConfigEntry
{
	public int amount;

	public JelliesRewardConfigEntry() { }

	public JelliesRewardConfigEntry(int amount) { this.amount = amount; }

	public override Reward.RewardType GetRewardType() { return Reward.RewardType.Jellies; }
}

public class CharacterRewardConfigEntry : RewardConfigEntry
{
	public int characterId;

	public CharacterRewardConfigEntry() { }

	public CharacterRewardConfigEntry(int characterId) { this.characterId = characterId; }

	public override Reward.RewardType GetRewardType() { return Reward.RewardType.Character; }
}

/// <summary>
/// Holds the same id as the character reward; only the CharacterEgg kind tells the two apart.
/// </summary>
public class CharacterEggRewardConfigEntry : RewardConfigEntry
{
	public int characterId;

	public CharacterEggRewardConfigEntry() { }

	public CharacterEggRewardConfigEntry(int characterId) { this.characterId = characterId; }

	public override Reward.RewardType GetRewardType() { return Reward.RewardType.CharacterEgg; }
}

/// <summary>
/// Has no fields, because the kind alone says what is granted; the implicit constructor serves
/// reading.
/// </summary>
public class MaxEnergyPlus1RewardConfigEntry : RewardConfigEntry
{
	public override Reward.RewardType GetRewardType() { return Reward.RewardType.MaxEnergyPlus1; }
}

public class PuzzleTileRewardConfigEntry : RewardConfigEntry
{
	public int puzzleId;
	public int tileId;

	public PuzzleTileRewardConfigEntry() { }

	/// <summary>
	/// Names one tile of one puzzle; for example, tile 7 of puzzle 3 is (3, 7).
	/// </summary>
	public PuzzleTileRewardConfigEntry(int puzzleId, int tileId)
	{
		this.puzzleId = puzzleId;
		this.tileId = tileId;
	}

	public override Reward.RewardType GetRewardType() { return Reward.RewardType.PuzzleTile; }
}
