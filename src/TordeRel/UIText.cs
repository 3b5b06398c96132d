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
		if (HasChanged(service as IDependencyObject)) label.text = GetText(service);
	}

	protected abstract string GetText(T service);
}
