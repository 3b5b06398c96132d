/*
 * Makes its own TextMeshProUGUI build a fully rendered mesh after each text change, whatever its
 * render mode, by listening to the global text-changed event from initialization until
 * destruction.
 */
using TordeRel;
using System.Collections;
using TMPro;
using UnityEngine;

public class VertexAttributeModifierUpdater : InitializationBehaviour
{
	private TextMeshProUGUI textMeshProUGUI;

	protected override IEnumerable AwakeEx()
	{
		textMeshProUGUI = GetComponent<TextMeshProUGUI>();
		TMPro_EventManager.TEXT_CHANGED_EVENT.Add(OnTextChanged);
		return base.AwakeEx();
	}

	protected override void OnDestroyEx()
	{
		TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(OnTextChanged);
		base.OnDestroyEx();
	}

	void OnTextChanged(Object textMesh)
	{
		if (textMesh == textMeshProUGUI)
		{
			// Unhooked during the rebuild so the forced update's own change event cannot re-enter
			// this handler.
			TMPro_EventManager.TEXT_CHANGED_EVENT.Remove(OnTextChanged);

			TextRenderFlags previousRenderMode = textMeshProUGUI.renderMode;
			textMeshProUGUI.renderMode = TextRenderFlags.Render;
			textMeshProUGUI.ForceMeshUpdate();
			textMeshProUGUI.renderMode = previousRenderMode;

			TMPro_EventManager.TEXT_CHANGED_EVENT.Add(OnTextChanged);
		}
	}
}
