// Stand-in for the Unity engine (see README): rendering, cameras, meshes, particles and assets only
// hold their values; nothing is drawn or loaded.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] materialArray = new Material[0];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return materialArray.Length > 0 ? materialArray[0] : null; }
            set { materialArray = value == null ? new Material[0] : new[] { value }; }
        }

        /// <summary>
        /// Reading material here returns the shared material itself, unlike Unity, where reading it
        /// gives the renderer its own copy of that material.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }

        public Material[] materials
        {
            get { return (Material[])materialArray.Clone(); }
            set { materialArray = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public bool flipX { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }

        public void SetPositions(Vector3[] positions) { this.positions = (Vector3[])positions.Clone(); }
    }

    /// <summary>Holds the points that its object passed in the last `time` seconds.</summary>
    public class TrailRenderer : Renderer
    {
        readonly List<(Vector3 position, float time)> points = new List<(Vector3, float)>();

        public float time { get; set; } = 5f;

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        public int positionCount { get { return points.Count; } }

        public void Clear() { points.Clear(); }

        /// <summary>Each frame: drops the points older than `time` and adds the position where it moved.</summary>
        internal void Emit()
        {
            points.RemoveAll(p => p.time < Time.time - time);
            if (points.Count == 0 || points[points.Count - 1].position != transform.position) points.Add((transform.position, Time.time));
        }
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Color color { get; set; } = Color.white;

        /// <summary>Nothing is drawn: the value is only held.</summary>
        public void SetFloat(string name, float value) { floats[name] = value; }
    }

    public class Sprite : Object
    {
        public Bounds bounds { get; set; }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;
        readonly int width;

        public Texture2D(int width, int height)
        {
            this.width = width;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
    }

    public enum RenderTextureFormat { ARGB32 = 0 }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { }
    }

    public static class Graphics
    {
        /// <summary>
        /// Copies nothing, unlike Unity, which renders the source into the destination texture.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest) { }
    }

    public enum MeshTopology { Quads = 2 }

    public class Mesh : Object
    {
        /// <summary>
        /// Each of these three mesh setters keeps nothing, unlike Unity, where the mesh stores the
        /// vertices, UVs and indices given.
        /// </summary>
        public void SetVertices(List<Vector3> inVertices) { }

        public void SetUVs(int channel, List<Vector2> uvs) { }

        public void SetIndices(int[] indices, MeshTopology topology, int submesh) { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    /// <summary>Looks along its forward axis; the screen is Screen.width by Screen.height pixels.</summary>
    public class Camera : Behaviour
    {
        float? aspectValue;

        public static Camera main
        {
            get { return Engine.AllComponents(false).OfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public RenderTexture targetTexture { get; set; }

        /// <summary>
        /// Both pixel sizes always give the fixed screen size, even when targetTexture is set; in
        /// Unity they follow the target texture when there is one.
        /// </summary>
        public int pixelWidth { get { return Screen.width; } }

        public int pixelHeight { get { return Screen.height; } }

        /// <summary>Width over height of the screen unless set.</summary>
        public float aspect
        {
            get { return aspectValue ?? (float)pixelWidth / pixelHeight; }
            set { aspectValue = value; }
        }

        /// <summary>Pixels from the bottom left; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var halfHeight = orthographic ? orthographicSize : local.z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            var halfWidth = halfHeight * aspect;
            return new Vector3(
                (local.x / halfWidth + 1f) / 2f * pixelWidth,
                (local.y / halfHeight + 1f) / 2f * pixelHeight,
                local.z);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, unlike Unity, where width and height follow the actual window or
        /// display.
        /// </summary>
        public static int width { get { return 1920; } }

        public static int height { get { return 1080; } }

        /// <summary>A desktop screen's density.</summary>
        public static float dpi { get { return 96f; } }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to) { }

        public static void DrawSphere(Vector3 center, float radius) { }

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public enum ParticleSystemSimulationSpace { Local = 0 }

    public class ParticleSystem : Component
    {
        bool playing = true;

        public struct EmissionModule
        {
            public bool enabled { get; set; }
        }

        public struct MinMaxCurve
        {
            internal readonly float multiplier;
            readonly AnimationCurve curve;

            public MinMaxCurve(float multiplier, AnimationCurve curve)
            {
                this.multiplier = multiplier;
                this.curve = curve;
            }
        }

        /// <summary>As in Unity, a handle: the curves set on it are the system's.</summary>
        public struct VelocityOverLifetimeModule
        {
            internal ParticleSystem system;

            public bool enabled { get; set; }

            public ParticleSystemSimulationSpace space { get; set; }

            public MinMaxCurve x { get { return system.velocityX; } set { system.velocityX = value; } }

            public MinMaxCurve y { get { return system.velocityY; } set { system.velocityY = value; } }
        }

        internal MinMaxCurve velocityX, velocityY;

        public float startSpeed { get; set; } = 5f;

        public float startLifetime { get; set; } = 5f;

        /// <summary>
        /// Each read gives a new module with enabled true, and setting enabled on it changes
        /// nothing; in Unity the module is a handle, so setting enabled turns emission on or off.
        /// </summary>
        public EmissionModule emission { get { return new EmissionModule { enabled = true }; } }

        public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule { system = this }; } }

        public bool isPlaying { get { return playing; } }

        public void Play() { playing = true; }

        public void Stop() { playing = false; }

        /// <summary>
        /// Advances nothing, unlike Unity, which simulates the particles for the given time.
        /// </summary>
        public void Simulate(float t, bool withChildren, bool restart) { }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { bytes = System.Text.Encoding.UTF8.GetBytes(text); }

        /// <summary>An asset of a file's raw bytes, as the host loads a binary asset.</summary>
        public TextAsset(byte[] bytes) { this.bytes = bytes; }

        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public byte[] bytes { get; private set; }
    }

    /// <summary>The bundles that the host registers, by name, each with its assets by name.</summary>
    public class AssetBundle : Object
    {
        internal static readonly Dictionary<string, AssetBundle> registered = new Dictionary<string, AssetBundle>();
        internal readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public T LoadAsset<T>(string name) where T : Object
        {
            Object asset;
            return assets.TryGetValue(name, out asset) ? asset as T : null;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            // Done at once, with the asset already loaded; in Unity the request completes over
            // later frames.
            return new AssetBundleRequest { asset = LoadAsset<T>(name), isDone = true };
        }

        public void Unload(bool unloadAllLoadedObjects) { }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>Nothing is downloaded: a request is done at once. A local file gives its bytes, and
    /// a URL whose last part names a bundle that the host registered gives that bundle.</summary>
    public class WWW : YieldInstruction
    {
        public WWW(string url)
        {
            var path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            AssetBundle bundle;
            if (AssetBundle.registered.TryGetValue(System.IO.Path.GetFileName(path), out bundle)) assetBundle = bundle;
            else if (System.IO.File.Exists(path)) bytes = System.IO.File.ReadAllBytes(path);
            else error = "WWW is not available here: " + url;
        }

        public string error { get; private set; }

        public byte[] bytes { get; private set; } = new byte[0];

        public AssetBundle assetBundle { get; private set; }

        /// <summary>Nothing is held, so nothing is released.</summary>
        public void Dispose() { }
    }

    public static class Resources
    {
        /// <summary>The loaded objects of the type, active or not.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Engine.AllComponents(true).OfType<T>().ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }
}
