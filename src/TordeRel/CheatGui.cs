using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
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

		const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>The text typed for each argument of the invokable methods, by control name.</summary>
		readonly Dictionary<string, string> arguments = new Dictionary<string, string>();

		/// <summary>
		/// While the menu is hidden only its toggle is drawn; once shown, every loaded behaviour's
		/// displayable values, invokable methods (with a field for each argument) and custom
		/// content, under the name of its type.
		/// </summary>
		void OnGUI()
		{
			var cursor = new Cursor();
			var cheat = Cheat.instance;
			if (!cheat.isGuiVisible)
			{
				DrawInvokable(cheat, typeof(Cheat).GetMethod("ToggleGuiVisibility", members), cursor);
				return;
			}
			foreach (var behaviour in FindObjectsOfType<MonoBehaviour>())
			{
				Draw(behaviour, cursor);
			}
		}

		void Draw(MonoBehaviour behaviour, Cursor cursor)
		{
			var type = behaviour.GetType();
			var values = type.GetFields(members).Cast<MemberInfo>().Concat(type.GetProperties(members))
				.Where(m => m.GetCustomAttributes(typeof(CheatGuiDisplayableAttribute), true).Cast<CheatGuiDisplayableAttribute>().Any(a => a.visible))
				.ToList();
			var methods = type.GetMethods(members)
				.Where(m => m.IsDefined(typeof(CheatGuiInvokableAttribute), true) || m.IsDefined(typeof(CheatGuiCustomContentAttribute), true))
				.ToList();
			if (values.Count + methods.Count == 0) return;
			GUI.Label(cursor.Allocate(lineHeight), type.Name, labelStyle);
			foreach (var member in values)
			{
				GUI.Label(cursor.Allocate(lineHeight), member.Name + ": " + ValueOf(behaviour, member), labelStyle);
			}
			foreach (var method in methods)
			{
				if (!method.IsDefined(typeof(CheatGuiCustomContentAttribute), true)) DrawInvokable(behaviour, method, cursor);
				else if (method.GetParameters().Length == 1) method.Invoke(behaviour, new object[] { cursor });
				else method.Invoke(behaviour, new object[] { cursor, true });
			}
			cursor.Allocate(boxSpacing);
		}

		/// <summary>A member's value, or the exception that reading it threw.</summary>
		static object ValueOf(MonoBehaviour behaviour, MemberInfo member)
		{
			var field = member as FieldInfo;
			if (field != null) return field.GetValue(behaviour);
			try
			{
				return ((PropertyInfo)member).GetValue(behaviour);
			}
			catch (TargetInvocationException e)
			{
				return e.InnerException.GetType().Name;
			}
		}

		void DrawInvokable(MonoBehaviour behaviour, MethodInfo method, Cursor cursor)
		{
			var attribute = (CheatGuiInvokableAttribute)method.GetCustomAttributes(typeof(CheatGuiInvokableAttribute), true)[0];
			if (!attribute.visible) return;
			var parameters = method.GetParameters();
			var values = new object[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				var name = method.Name + "." + parameters[i].Name;
				string text;
				if (!arguments.TryGetValue(name, out text)) text = Convert.ToString(Activator.CreateInstance(parameters[i].ParameterType), CultureInfo.InvariantCulture);
				GUI.SetNextControlName(name);
				arguments[name] = text = GUI.TextField(cursor.Allocate(lineHeight), text);
				values[i] = Convert.ChangeType(text, parameters[i].ParameterType, CultureInfo.InvariantCulture);
			}
			GUI.enabled = attribute.invokable;
			if (GUI.Button(cursor.Allocate(buttonHeight), method.Name, buttonStyle)) method.Invoke(behaviour, values);
			GUI.enabled = true;
		}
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
