using System.Collections;

namespace TordeRel
{
	/// <summary>
	/// Shows its children while the string binding above it has data.
	/// </summary>
	public class BindingVisibility : Visibility
	{
		IBinding<string> binding;

		protected override IEnumerable AwakeEx()
		{
			yield return WaitAll(base.AwakeEx(), GetService(ref binding));
		}

		protected override void OnServiceChanged()
		{
			base.OnServiceChanged();
			SetVisible(binding.IsBound);
		}
	}
}
