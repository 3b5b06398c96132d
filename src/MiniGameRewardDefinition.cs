/*
 * Reads one reward row from CSV: the id from "reward" and the cap from "maxCnt", where 0 means
 * uncapped.
 */
using CsvHelper;

public class MiniGameRewardDefinition
{
    public string reward;
    public int maxCount;

    public MiniGameRewardDefinition(CsvReader reader)
    {
        reader.TryGetField<string>("reward", out this.reward);
        reader.TryGetField<int>("maxCnt", out this.maxCount);
    }
}
