using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CsvHelper;

/// <summary>
/// One row of the level table: a node of the map. The "Type" column picks the kind; lists in a
/// field are separated by ';'.
/// </summary>
public abstract class TargetConfigEntry
{
	public string name = string.Empty;
	public string levelPackage = string.Empty;
	public string[] preLevels;
	public string pathName;
	public float distanceBias;

	protected TargetConfigEntry(CsvReader csvReader)
	{
		csvReader.SafeTryGetField("Name", ref name);
		csvReader.SafeTryGetField("LevelPackage", ref levelPackage);
		preLevels = ReadList(csvReader, "PreLevels");
		csvReader.SafeTryGetField("PathName", out pathName);
		csvReader.SafeTryGetField("DistanceBias", out distanceBias);
	}

	public abstract TargetInfo.TargetType GetTargetType();

	public static string[] ReadList(CsvReader csvReader, string column)
	{
		string text;
		csvReader.SafeTryGetField(column, out text);
		return (text ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToArray();
	}
}

/// <summary>
/// A playable level: its lums, the energy costs to start it (EnergyCosts), up to four trophies
/// (Trophy1 to Trophy4, each a trophy type and its parameters, e.g. "TIME:45", "LUMSINTIME:20:60")
/// and its in-level rewards (Rewards, e.g. "1=KEY_1;2=PT_1_3").
/// </summary>
public class LevelTargetConfigEntry : TargetConfigEntry
{
	public int lums;
	public int[] energyCosts;
	public ATrophy[] levelTrophies;
	public Dictionary<int, Reward> levelRewards = new Dictionary<int, Reward>();

	public LevelTargetConfigEntry(CsvReader csvReader) : base(csvReader)
	{
		csvReader.SafeTryGetField("Lums", out lums);
		energyCosts = ReadList(csvReader, "EnergyCosts").Select(int.Parse).ToArray();
		var trophies = new List<ATrophy>();
		for (int id = 1; id <= 4; id++) {
			string text;
			if (csvReader.SafeTryGetField("Trophy" + id, out text) && !string.IsNullOrEmpty(text)) {
				trophies.Add(CreateTrophy(id, text));
			}
		}
		levelTrophies = trophies.ToArray();
		foreach (var pair in ReadList(csvReader, "Rewards")) {
			var parts = pair.Split('=');
			levelRewards.Add(int.Parse(parts[0]), new Reward(parts[1]));
		}
	}

	static ATrophy CreateTrophy(int id, string text)
	{
		var parts = text.Split(':');
		var parameters = parts.Skip(1).Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
		switch ((ATrophy.TrophyType)Enum.Parse(typeof(ATrophy.TrophyType), parts[0], true)) {
		case ATrophy.TrophyType.TIME: return new TimeTrophy(id, parameters);
		case ATrophy.TrophyType.LUMS: return new LumsTrophy(id, parameters);
		case ATrophy.TrophyType.JUMPS: return new JumpsTrophy(id, parameters);
		case ATrophy.TrophyType.LUMSINTIME: return new LumsInTimeTrophy(id, parameters);
		case ATrophy.TrophyType.LUMSINJUMPS: return new LumsInJumpsTrophy(id, parameters);
		default: return new FinishTrophy(id);
		}
	}

	public override TargetInfo.TargetType GetTargetType()
	{
		return TargetInfo.TargetType.LEVEL;
	}
}

public class StoryTargetConfigEntry : TargetConfigEntry
{
	public StoryTargetConfigEntry(CsvReader csvReader) : base(csvReader)
	{
	}

	public override TargetInfo.TargetType GetTargetType()
	{
		return TargetInfo.TargetType.STORY;
	}
}

/// <summary>
/// A barrier that opens for the number of trophies in TrophyCost.
/// </summary>
public class BarrierTargetConfigEntry : TargetConfigEntry
{
	public int trophyCost;

	public BarrierTargetConfigEntry(CsvReader csvReader) : base(csvReader)
	{
		csvReader.SafeTryGetField("TrophyCost", out trophyCost);
	}

	public override TargetInfo.TargetType GetTargetType()
	{
		return TargetInfo.TargetType.BARRIER;
	}
}

/// <summary>
/// A map node that grants the reward id in the Reward column.
/// </summary>
public class RewardTargetConfigEntry : TargetConfigEntry
{
	public Reward reward;

	public RewardTargetConfigEntry(CsvReader csvReader) : base(csvReader)
	{
		string rewardId;
		csvReader.SafeTryGetField("Reward", out rewardId);
		reward = new Reward(rewardId);
	}

	public override TargetInfo.TargetType GetTargetType()
	{
		return TargetInfo.TargetType.REWARD;
	}
}
