using System.Collections;
using TordeRel;

/// <summary>
/// A visibility that depends on the character bound above it.
/// </summary>
public abstract class ACharacterInfoBindingVisibility : Visibility
{
	protected IBinding<Character> binding;

	protected override IEnumerable AwakeEx()
	{
		yield return WaitAll(base.AwakeEx(), GetService(ref binding));
	}
}
