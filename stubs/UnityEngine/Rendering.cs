// Stand-in for the Unity engine (see README): rendering, meshes, particles and assets only hold
// their values; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component { }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component { }

    public class ParticleSystem : Component { }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; private set; }

        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
    }

    public class AssetBundle : Object { }
}
