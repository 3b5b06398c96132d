using ProtoBuf;

/// <summary>
/// A reward that waits for its collection requirement; it survives a restart as the XML of the
/// Reward.
/// </summary>
[ProtoContract]
public class SerializedUngatheredReward
{
	/// <summary>
	/// RewardProfile only knows Instant, LayerMap and MainMenu, so the other names are aliases of
	/// those three.
	/// </summary>
	public enum CollectionRequirementType
	{
		/// <summary>
		/// Collected as soon as no RewardWindow is open.
		/// </summary>
		Instant,
		/// <summary>
		/// Collected on the Map screen of the MainMenu scene.
		/// </summary>
		LayerMap,
		/// <summary>
		/// Collected in the MainMenu scene past TapToStart, with no tutorial running.
		/// </summary>
		MainMenu,

		/// <summary>
		/// No requirement: Reward.Collect's default, rewarded videos.
		/// </summary>
		None = Instant,
		/// <summary>
		/// No requirement: mini-game rewards.
		/// </summary>
		NONE = Instant,
		/// <summary>
		/// In-level pickups: granted inside the level, where the level's reward state and the
		/// in-level statistics listen for them.
		/// </summary>
		Ingame = Instant,
		/// <summary>
		/// Shop purchases.
		/// </summary>
		IAP = Instant,
		/// <summary>
		/// Level-up rewards, which wait until a menu is opened.
		/// </summary>
		MENU_OPEN = MainMenu,
	}

	[ProtoMember(1)]
	public CollectionRequirementType requirementType;
	/// <summary>
	/// Reward.Serialize() output, read back with XmlFileReader.
	/// </summary>
	[ProtoMember(2)]
	public string rewardData;

	private SerializedUngatheredReward()
	{
	}

	public SerializedUngatheredReward(CollectionRequirementType requirementType, string rewardData)
	{
		this.requirementType = requirementType;
		this.rewardData = rewardData;
	}
}
