/*
 * Saved energy state: the current amount, the count of collected max-energy packages, whether the
 * bonus package was bought, and a stored time.
 */
using ProtoBuf;

[ProtoContract]
public class SerializedEnergy
{
	[ProtoMember(1, IsRequired = true)]
	public StoredValue<int> energy = new StoredValue<int>();
	[ProtoMember(2, IsRequired = true)]
	public StoredValue<int> collectedMaxEnergyPlus1Packages = new StoredValue<int>();
	[ProtoMember(3, IsRequired = true)]
	public StoredValue<bool> maxEnergyBonusShopPackageBought = new StoredValue<bool>();
	/// <summary>
	/// DateTime.ToBinary of a UTC time.
	/// </summary>
	[ProtoMember(4)]
	public long energyTimestamp;
}
