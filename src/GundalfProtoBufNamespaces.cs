// Some files have `using GundalfProtoBuf;`, `using GundalfProtoBufModel;` or `using MathExt;` but use
// nothing from them; a namespace only exists in C# once it declares a type.

namespace GundalfProtoBuf
{
	internal static class NamespaceMarker
	{
	}
}

namespace GundalfProtoBufModel
{
	internal static class NamespaceMarker
	{
	}
}

namespace MathExt
{
	internal static class NamespaceMarker
	{
	}
}
