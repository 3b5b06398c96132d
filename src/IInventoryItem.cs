using UnityEngine;

/// <summary>
/// Something the character carries, such as a key.
/// </summary>
public interface IInventoryItem
{
	string getItemName();

	GameObject getGameObject();

	void gotUsed();
}
