using System.Collections;

namespace TordeRel
{
	/// <summary>
	/// Writes the text of the string binding above it, such as an error message.
	/// </summary>
	public class BindingText : UIText<IBinding<string>>
	{
		protected override string GetText(IBinding<string> binding)
		{
			return binding.Data;
		}
	}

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
