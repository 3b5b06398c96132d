using System;

namespace TordeRel
{
	/// <summary>
	/// A plain data object whose changes others follow.
	/// </summary>
	[Serializable]
	public class DependencyObject : IDependencyObject
	{
		public event Action<IDependencyObject> Changed;

		public void SetChanged()
		{
			if (Changed != null) Changed(this);
		}
	}
}
