/*
 * Writes the Configuration service's version string into this object's TextMeshProUGUI each time
 * services change.
 */
using TordeRel;
using System.Collections;
using TMPro;

public class VersionLabel : InitializationBehaviour
{
	private Configuration configuration;
	private TextMeshProUGUI text;

	protected override IEnumerable AwakeEx()
	{
		text = GetComponent<TextMeshProUGUI>();
		return WaitAll(
			base.AwakeEx(),
			GetService(out configuration)
		);
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		text.text = configuration.version;
	}
}
