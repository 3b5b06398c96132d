using System.Collections;
using TMPro;

namespace TordeRel
{
	/// <summary>
	/// Writes the localized text of its key into the TextMeshPro text on the same object whenever
	/// the language or another service changes.
	/// </summary>
	public class LocalizedText : InitializationBehaviour
	{
		public string key;

		Localizer localizer;
		TMP_Text label;

		protected override IEnumerable AwakeEx()
		{
			label = GetComponent<TMP_Text>();
			yield return WaitAll(base.AwakeEx(), GetService(ref localizer));
		}

		protected override void OnServiceChanged()
		{
			base.OnServiceChanged();
			label.text = PostProcess(localizer.Text(GetKey()));
		}

		protected virtual string GetKey()
		{
			return key;
		}

		protected virtual string PostProcess(string localizedText)
		{
			return localizedText;
		}
	}
}
