using System.Collections;
using TMPro;
using TordeRel;

/// <summary>
/// Writes the text of a service into the TextMeshPro text on the same object whenever the service
/// changes.
/// </summary>
public abstract class UIText<T> : InitializationBehaviour where T : class
{
	protected T service;
	TMP_Text label;

	protected override IEnumerable AwakeEx()
	{
		label = GetComponent<TMP_Text>();
		yield return WaitAll(base.AwakeEx(), GetService(ref service));
	}

	protected override void OnServiceChanged()
	{
		base.OnServiceChanged();
		// A binding with nothing bound leaves the text as it is.
		var binding = service as IBinding;
		if (HasChanged(service as IDependencyObject) && (binding == null || binding.IsBound)) label.text = GetText(service);
	}

	protected abstract string GetText(T service);
}
