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
}
