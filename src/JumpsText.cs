/*
 * Shows JumpAnalytic.JumpCount in this object's TextMeshPro label. AwakeEx first obtains the
 * binding and the label, and OnServiceChanged rewrites the text from the current count.
 */
using System.Collections;
using TMPro;
using TordeRel;
using GundalfProtoBufModel;

/**
 * JumpsText
 * Shows jumps count on screen!
 */
public class JumpsText : InitializationBehaviour
{
	private TextMeshProUGUI text;
	private IBinding<JumpAnalytic> jumpAnalytic;

	private GarbageFreeStringBuilder stringBuilder = new GarbageFreeStringBuilder(16);


	protected override IEnumerable AwakeEx()
	{		
		yield return WaitAll(base.AwakeEx(), GetService(out jumpAnalytic));
		text = GetComponent<TextMeshProUGUI>();
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();

		// Without this reset, each update would append the new count after the old one.
		stringBuilder.Length = 0;
		text.text = string.Empty;

		text.text = stringBuilder.Append(jumpAnalytic.Data.JumpCount).ToString();
	}
}
