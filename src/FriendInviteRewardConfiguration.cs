/*
 * Reads one friend-invite reward row from a CSV record, taking the Friends and Premium fields as
 * integers.
 */
using CsvHelper;

public class FriendInviteRewardConfiguration
{
	public readonly int friends;
	public readonly int premium;

	public FriendInviteRewardConfiguration(CsvReader csvReader)
	{
		csvReader.SafeTryGetField("Friends", out friends);
		csvReader.SafeTryGetField("Premium", out premium);
	}
}
