/*
 * Shows the jellies count from the bound JelliesAnalytic in this object's TextMeshPro label.
 * AwakeEx first waits for the base setup and the binding, then fetches the label, and
 * OnServiceChanged rebuilds the text from the current count.
 */
using System.Collections;
using TMPro;
using TordeRel;
using GundalfProtoBufModel;

/**
 * CollectedIngameLumsText
 * Shows lums count on screen!
 */
public class CollectedIngameLumsText : InitializationBehaviour
{
	private TextMeshProUGUI text;
	private IBinding<JelliesAnalytic> lumAnalytic;

	private GarbageFreeStringBuilder stringBuilder = new GarbageFreeStringBuilder(16);


	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(out lumAnalytic));
		text = GetComponent<TextMeshProUGUI>();
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		// Clearing the builder keeps the previous count from being appended to.
		stringBuilder.Length = 0;
		text.text = string.Empty;
		
		text.text = stringBuilder.Append(lumAnalytic.Data.GetJelliesCount()).ToString();		
	}
}
