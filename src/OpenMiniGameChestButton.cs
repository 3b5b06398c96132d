using System.Collections;
using TordeRel;

/// <summary>
/// Opens the mini-game chest above it.
/// </summary>
public class OpenMiniGameChestButton : CSButton
{
	MiniGameChest chest;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref chest));
	}

	protected override void OnClicked()
	{
		chest.OpenChest();
	}
}
