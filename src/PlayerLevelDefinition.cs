/*
 * Reads one level row from CSV: the jellies needed to finish the level and an optional reward id.
 */
using CsvHelper;

public class PlayerLevelDefinition
{
    public int jellies = 0;
    public string reward = "";

    public PlayerLevelDefinition (CsvReader reader)
    {
        reader.TryGetField<int>("jellies", out this.jellies);
        reader.TryGetField<string>("reward", out this.reward);
    }
}
