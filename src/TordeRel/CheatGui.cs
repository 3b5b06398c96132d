using UnityEngine;

namespace TordeRel.CheatGui
{
	/// <summary>
	/// The cheat menu; enabling the component shows it. Its styles and sizes are shared by the
	/// custom content that other classes draw into it.
	/// </summary>
	public class CheatGui : SingletonMonoBehaviour<CheatGui>
	{
		public static float lineHeight = 30f;
		public static float buttonHeight = 40f;
		public static float boxSpacing = 5f;
		public static GUIStyle labelStyle = new GUIStyle();
		public static GUIStyle buttonStyle = new GUIStyle();
		public static GUIStyle toggleStyle = new GUIStyle();
	}

	/// <summary>
	/// Lays the cheat GUI out from top to bottom: each allocation takes the next rows.
	/// </summary>
	public class Cursor
	{
		public const float width = 400f;

		float x, y;

		public Rect Allocate(float height)
		{
			var rect = new Rect(x, y, width - x, height);
			y += height;
			return rect;
		}

		public Rect Allocate(GUIStyle style, string content)
		{
			return Allocate(CheatGui.lineHeight);
		}

		public void Indent(float amount)
		{
			x += amount;
		}
	}
}
