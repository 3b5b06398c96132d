using System;

namespace TordeRel.CheatGui
{
	/// <summary>
	/// Shows a field or property in the cheat GUI; the flags say whether it is shown and whether it
	/// can be edited there.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class CheatGuiDisplayableAttribute : Attribute
	{
		public readonly bool visible, editable;

		public CheatGuiDisplayableAttribute(bool visible = true, bool editable = true)
		{
			this.visible = visible;
			this.editable = editable;
		}
	}

	/// <summary>
	/// Offers a method as a button of the cheat GUI; the flags say whether it is shown and whether it
	/// can be pressed.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class CheatGuiInvokableAttribute : Attribute
	{
		public readonly bool visible, invokable;

		public CheatGuiInvokableAttribute(bool visible = true, bool invokable = true)
		{
			this.visible = visible;
			this.invokable = invokable;
		}
	}

	/// <summary>
	/// Marks a method that draws its own part of the cheat GUI.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class CheatGuiCustomContentAttribute : Attribute
	{
	}
}
