using UnityEngine;

namespace CSInput
{
	public enum MouseButtons { LEFT = 0, RIGHT = 1 }

	/// <summary>
	/// The mouse as the game reads it.
	/// </summary>
	public static class MouseInputManager
	{
		public static Vector3 getCurrentMousePosition()
		{
			return Input.mousePosition;
		}

		public static bool isMouseButtonDown(MouseButtons button)
		{
			return Input.GetMouseButtonDown((int)button);
		}
	}
}
