/*
 * Holds one row of rewarded-video settings read from the CSV columns Id, Count and WaitTime;
 * RewardedVideoManager treats Count -1 as unlimited and WaitTime as seconds.
 */
using CsvHelper;

public class RewardedVideoConfiguration
{
    public readonly RewardedVideoManager.PlayVideoFor playVideoFor;
    public readonly int count;
    public readonly float waitTime;

    public RewardedVideoConfiguration(CsvReader csvReader)
    {
        csvReader.SafeTryGetEnum("Id", out playVideoFor);
        csvReader.SafeTryGetField("Count", ref count);
        csvReader.SafeTryGetField("WaitTime", ref waitTime);
    }
}
