// Stand-in for the Unity engine (see README): maths and colours.
namespace UnityEngine
{
    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1f, 1f, 1f); } }
    }
}

namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float value { get { return (float)random.NextDouble(); } }
    }
}
