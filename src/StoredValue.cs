using ProtoBuf;

/// <summary>
/// A stored profile value that remembers whether it was ever set. Read with Get(ref value), which
/// leaves the argument untouched when nothing is stored, or with Get(out value) from
/// StoredValueExtensions.
/// </summary>
[ProtoContract]
public class StoredValue<T>
{
	// Both members are always written: an owner may Set a non-zero default in its constructor
	// (playerLevel starts at 1), and protobuf-net skips default values, so a stored 0 would otherwise
	// read back as that constructor default.
	[ProtoMember(1, IsRequired = true)]
	private bool hasValue;
	[ProtoMember(2, IsRequired = true)]
	private T value;

	/// <summary>
	/// Returns false and leaves value untouched when nothing is stored.
	/// </summary>
	public bool Get(ref T value)
	{
		if (!hasValue)
			return false;

		value = this.value;
		return true;
	}

	public void Set(T value)
	{
		this.value = value;
		hasValue = true;
	}
}

public static class StoredValueExtensions
{
	/// <summary>
	/// The out form of StoredValue.Get: value is default(T) when nothing is stored. An extension
	/// method because ref and out overloads cannot live on one type.
	/// </summary>
	public static bool Get<T>(this StoredValue<T> storedValue, out T value)
	{
		value = default(T);
		return storedValue.Get(ref value);
	}
}
