// Stand-in for the Unity engine (see README): namespaces that the game only names in using lines.
// A namespace exists only with a type in it, so each holds one internal marker.
namespace UnityEditor
{
    internal static class NamespaceMarker { }
}

namespace UnityStandardAssets._2D
{
    internal static class NamespaceMarker { }
}
