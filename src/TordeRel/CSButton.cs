using System.Collections;
using TordeRel;
using UnityEngine.UI;

/// <summary>
/// Base for buttons: wires the Button on the same object to OnClicked.
/// </summary>
public abstract class CSButton : InitializationBehaviour
{
	protected Button button;

	protected override IEnumerable AwakeEx()
	{
		yield return base.AwakeEx();
		button = GetComponent<Button>();
		button.onClick.AddListener(OnClicked);
	}

	protected override void OnDestroyEx()
	{
		if (button != null) button.onClick.RemoveListener(OnClicked);
		base.OnDestroyEx();
	}

	protected abstract void OnClicked();
}
