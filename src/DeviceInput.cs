using UnityEngine;
using TordeRel;
using OldFingerGestures;

public class DeviceInput : InitializationBehaviour
{
	static int useTouchInputForWinMetro = -1;
	static Vector3 currentMousePosition = Vector3.zero;

	/// <summary>
	/// Gets a value indicating whether we use native input
	/// </summary>
	/// <value><c>true</c> if this is using native input; otherwise, <c>false</c>.</value>
	static int _isUsingNativeInput = 0;
	/// <summary>
	/// Cached tri-state: 0 unchecked, 1 native, -1 not. It is computed on the first read only, so
	/// if FingerGestures.Instance is missing then, the result stays false afterwards.
	/// </summary>
	public static bool isUsingNativeInput
	{
		get
		{
			// check for native input used
			if (_isUsingNativeInput == 0)
			{
				_isUsingNativeInput = -1;

				if (FingerGestures.Instance)
				{

					TouchScreenGesturesWithNativeInput touchScreenWithNativeInput = FingerGestures.Instance as TouchScreenGesturesWithNativeInput;
					if (touchScreenWithNativeInput != null)
					{
						_isUsingNativeInput = touchScreenWithNativeInput.useNativeInput ? 1 : -1;
					}
				}
			}

			return _isUsingNativeInput == 1;
		}
	}

	// Use this for initialization
	void Start () {
		// Baseline for hasMouseMovedSinceStart; IsMouse also resets it while touches are active.
		currentMousePosition = Input.mousePosition;
	}

	private static void _ValidateUseTouchInputForWinMetro()
	{
		if(useTouchInputForWinMetro == -1)
		{
			useTouchInputForWinMetro = 0;
		}
	}

	public static bool IsPlatformWithControllerInput()
	{
		return false;	// obsolete!
	}

	public static bool IsPlatformWithTouchInput()
	{
		return true;	// obsolete! still returns true if used for menus...
	}

	/// <summary>
	/// Counts a move of more than 0.9 in x or y from the baseline, either way.
	/// </summary>
	private static bool hasMouseMovedSinceStart()
	{
		Vector3 _currentMousePosition = CSInput.MouseInputManager.getCurrentMousePosition();

		Vector3 _delta = _currentMousePosition - currentMousePosition;

		if(Mathf.Abs(_delta.x) > 0.9f || Mathf.Abs(_delta.y) > 0.9f)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Determines whether last interacting device was a mouse
	/// </summary>
	/// <returns><c>true</c> if is mouse; otherwise, <c>false</c>.</returns>
	public static bool IsMouse()
	{
		// XXX workaround, because touch position are reported as mouse events
		if(Input.touchCount > 0)
		{
			// Moving the baseline to the touch position keeps touch-reported mouse positions from
			// later counting as mouse movement.
			currentMousePosition = CSInput.MouseInputManager.getCurrentMousePosition();
			return false;
		}

		if(hasMouseMovedSinceStart())
		{
			return true;
		}

		// A button press or release counts as mouse even without movement.
		if(CSInput.MouseInputManager.isMouseButtonDown(CSInput.MouseButtons.RIGHT) ||
		   CSInput.MouseInputManager.isMouseButtonDown(CSInput.MouseButtons.LEFT) ||
		   Input.GetMouseButtonUp((int)CSInput.MouseButtons.LEFT) ||
		   Input.GetMouseButtonUp((int)CSInput.MouseButtons.RIGHT))
		{
			return true;
		}
		
		return false;
	}

	public static bool isUsingPenButton()
	{
		return Input.GetKey(KeyCode.RightControl) ;
	}

	/// <summary>
	/// Determines  if the specified device is with the pen
	/// 
	/// Note: pen is MouseInput or the Delete key
	/// </summary>
	/// <returns><c>true</c> if this instance is using pen; otherwise, <c>false</c>.</returns>
	public static bool IsUsingPen()
	{
		// IsPlatformWithTouchInput always returns true, so this exit is never taken.
		if (IsPlatformWithTouchInput() == false)
			return false;

		return Input.GetKey(KeyCode.Delete) || DeviceInput.IsMouse();
	}
}
