// Stand-in for the Unity engine (see README): maths and colours. Vectors, quaternions, Mathf,
// colours, rectangles, bounds, animation curves, layer masks and random numbers, with Unity's
// semantics: angles in degrees, Euler angles applied Z, then X, then Y, vectors equal within
// Unity's tolerance, Lerp clamped.
using System;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        const float kEpsilon = 0.00001f;

        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public static Vector2 one { get { return new Vector2(1f, 1f); } }

        public static Vector2 up { get { return new Vector2(0f, 1f); } }

        public static Vector2 down { get { return new Vector2(0f, -1f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public Vector2 normalized
        {
            get
            {
                var v = this;
                v.Normalize();
                return v;
            }
        }

        public void Normalize()
        {
            var m = magnitude;
            this = m > kEpsilon ? this / m : zero;
        }

        public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }

        public static Vector2 Scale(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }

        public static Vector2 LerpUnclamped(Vector2 a, Vector2 b, float t) { return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }

        /// <summary>Unity's critically damped spring over Time.deltaTime, with no speed limit.</summary>
        public static Vector2 SmoothDamp(Vector2 current, Vector2 target, ref Vector2 currentVelocity, float smoothTime)
        {
            var deltaTime = Time.deltaTime;
            smoothTime = Mathf.Max(0.0001f, smoothTime);
            var omega = 2f / smoothTime;
            var k = omega * deltaTime;
            var exp = 1f / (1f + k + 0.48f * k * k + 0.235f * k * k * k);
            var change = current - target;
            var temp = (currentVelocity + omega * change) * deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * exp;
            var output = target + (change + temp) * exp;
            if (Dot(target - current, output - target) > 0f)
            {
                output = target;
                currentVelocity = (output - target) / deltaTime;
            }
            return output;
        }

        static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }

        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

        public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }

        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }

        public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }

        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }

        public static bool operator ==(Vector2 a, Vector2 b)
        {
            var dx = a.x - b.x;
            var dy = a.y - b.y;
            return dx * dx + dy * dy < kEpsilon * kEpsilon;
        }

        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
    }

    public struct Vector3
    {
        const float kEpsilon = 0.00001f;

        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3(float x, float y) : this(x, y, 0f) { }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }

        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

        public Vector3 normalized
        {
            get
            {
                var m = magnitude;
                return m > kEpsilon ? this / m : zero;
            }
        }

        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public static Vector3 Project(Vector3 vector, Vector3 onNormal)
        {
            var sqrMag = Dot(onNormal, onNormal);
            return sqrMag < Mathf.Epsilon ? zero : onNormal * (Dot(vector, onNormal) / sqrMag);
        }

        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }

        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

        public static bool operator ==(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return Dot(d, d) < kEpsilon * kEpsilon;
        }

        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        /// <summary>The Z, X, Y angles in degrees, each in 0..360 as Unity gives them.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                var sinX = Mathf.Clamp(2f * (w * x - y * z), -1f, 1f);
                float ex, ey, ez;
                if (Math.Abs(sinX) < 0.9999f)
                {
                    ex = (float)Math.Asin(sinX);
                    ey = Mathf.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
                    ez = Mathf.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
                }
                else
                {
                    // Gimbal lock: X is +-90 and the whole turn about the vertical goes to Y.
                    ex = Math.Sign(sinX) * Mathf.PI / 2f;
                    ey = Mathf.Atan2(2f * (w * y - x * z), 1f - 2f * (y * y + z * z));
                    ez = 0f;
                }
                return new Vector3(MakePositive(ex * Mathf.Rad2Deg), MakePositive(ey * Mathf.Rad2Deg), MakePositive(ez * Mathf.Rad2Deg));
            }
        }

        static float MakePositive(float angle)
        {
            const float negativeFlip = -0.0001f * Mathf.Rad2Deg;
            if (angle < negativeFlip) return angle + 360f;
            if (angle > 360f + negativeFlip) return angle - 360f;
            return angle;
        }

        /// <summary>Rotates z degrees about the z axis, then x about the x axis, then y about the y axis.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            axis = axis.normalized;
            if (axis == Vector3.zero) return identity;
            var half = angle * Mathf.Deg2Rad / 2f;
            var s = Mathf.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(half));
        }

        /// <summary>Turns z to forward and y as near to upwards as can be; as Unity, falls back to the
        /// shortest turn of z to forward when the two are parallel.</summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            var z = forward.normalized;
            if (z == Vector3.zero)
            {
                Debug.Log("Look rotation viewing vector is zero");
                return identity;
            }
            var x = Vector3.Cross(upwards, z).normalized;
            if (x == Vector3.zero) return FromTo(Vector3.forward, z);
            return FromBasis(x, Vector3.Cross(z, x), z);
        }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        /// <summary>Unity's FromToRotation (Moller and Hughes), which also sets transform.up.</summary>
        internal static Quaternion FromTo(Vector3 from, Vector3 to)
        {
            from = from.normalized;
            to = to.normalized;
            if (from == Vector3.zero || to == Vector3.zero) return identity;
            var e = Vector3.Dot(from, to);
            var m = new float[3, 3];
            if (Math.Abs(e) > 1f - 0.000001f)
            {
                // Nearly parallel: reflect through the axis least aligned with from.
                var a = new Vector3(Math.Abs(from.x), Math.Abs(from.y), Math.Abs(from.z));
                var p = a.x < a.y ? (a.x < a.z ? Vector3.right : Vector3.forward) : (a.y < a.z ? Vector3.up : Vector3.forward);
                float[] u = { p.x - from.x, p.y - from.y, p.z - from.z };
                float[] v = { p.x - to.x, p.y - to.y, p.z - to.z };
                float uu = u[0] * u[0] + u[1] * u[1] + u[2] * u[2];
                float vv = v[0] * v[0] + v[1] * v[1] + v[2] * v[2];
                float uv = u[0] * v[0] + u[1] * v[1] + u[2] * v[2];
                for (var i = 0; i < 3; i++)
                    for (var j = 0; j < 3; j++)
                        m[i, j] = (i == j ? 1f : 0f) - 2f / uu * u[i] * u[j] - 2f / vv * v[i] * v[j] + 4f * uv / (uu * vv) * v[i] * u[j];
            }
            else
            {
                var c = Vector3.Cross(from, to);
                var h = 1f / (1f + e);
                float[] n = { c.x, c.y, c.z };
                for (var i = 0; i < 3; i++)
                    for (var j = 0; j < 3; j++)
                        m[i, j] = (i == j ? e : 0f) + h * n[i] * n[j];
                m[0, 1] -= c.z;
                m[0, 2] += c.y;
                m[1, 0] += c.z;
                m[1, 2] -= c.x;
                m[2, 0] -= c.y;
                m[2, 1] += c.x;
            }
            return FromBasis(new Vector3(m[0, 0], m[1, 0], m[2, 0]), new Vector3(m[0, 1], m[1, 1], m[2, 1]), new Vector3(m[0, 2], m[1, 2], m[2, 2]));
        }

        /// <summary>The rotation whose matrix has the columns x, y and z (an orthonormal basis).</summary>
        static Quaternion FromBasis(Vector3 x, Vector3 y, Vector3 z)
        {
            var trace = x.x + y.y + z.z;
            if (trace > 0f)
            {
                var s = (float)Math.Sqrt(trace + 1f) * 2f;
                return new Quaternion((y.z - z.y) / s, (z.x - x.z) / s, (x.y - y.x) / s, 0.25f * s);
            }
            if (x.x > y.y && x.x > z.z)
            {
                var s = (float)Math.Sqrt(1f + x.x - y.y - z.z) * 2f;
                return new Quaternion(0.25f * s, (y.x + x.y) / s, (z.x + x.z) / s, (y.z - z.y) / s);
            }
            if (y.y > z.z)
            {
                var s = (float)Math.Sqrt(1f + y.y - x.x - z.z) * 2f;
                return new Quaternion((y.x + x.y) / s, 0.25f * s, (z.y + y.z) / s, (z.x - x.z) / s);
            }
            var t = (float)Math.Sqrt(1f + z.z - x.x - y.y) * 2f;
            return new Quaternion((z.x + x.z) / t, (z.y + y.z) / t, 0.25f * t, (x.y - y.x) / t);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
            float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
            float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
            float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
                (xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
                (xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float Deg2Rad = PI * 2f / 360f;
        public const float Rad2Deg = 1f / Deg2Rad;
        /// <summary>
        /// This is always float.Epsilon in the stub, whereas Unity uses the smallest normal float
        /// on platforms that flush denormals to zero.
        /// </summary>
        public const float Epsilon = float.Epsilon;

        public static float Abs(float f) { return Math.Abs(f); }

        public static int Abs(int value) { return Math.Abs(value); }

        public static float Min(float a, float b) { return a < b ? a : b; }

        public static int Min(int a, int b) { return a < b ? a : b; }

        public static float Max(float a, float b) { return a > b ? a : b; }

        public static int Max(int a, int b) { return a > b ? a : b; }

        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }

        public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }

        public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        public static float InverseLerp(float a, float b, float value) { return a != b ? Clamp01((value - a) / (b - a)) : 0f; }

        /// <summary>t wrapped into 0..length.</summary>
        public static float Repeat(float t, float length) { return Clamp(t - (float)Math.Floor(t / length) * length, 0f, length); }

        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }

        public static float Sin(float f) { return (float)Math.Sin(f); }

        public static float Cos(float f) { return (float)Math.Cos(f); }

        public static float Tan(float f) { return (float)Math.Tan(f); }

        public static float Acos(float f) { return (float)Math.Acos(f); }

        public static float Atan(float f) { return (float)Math.Atan(f); }

        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }

        /// <summary>1 for zero and positive values, -1 for negative ones.</summary>
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }

        /// <summary>Halves round to the even integer.</summary>
        public static int RoundToInt(float f) { return (int)Math.Round(f); }

        public static int FloorToInt(float f) { return (int)Math.Floor(f); }

        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }

        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(0.000001f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
        }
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

        public static Color red { get { return new Color(1f, 0f, 0f); } }

        public static Color green { get { return new Color(0f, 1f, 0f); } }

        public static Color blue { get { return new Color(0f, 0f, 1f); } }

        public static Color cyan { get { return new Color(0f, 1f, 1f); } }

        /// <summary>Unity's yellow, which is not pure.</summary>
        public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f); } }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color32(Color c)
        {
            return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
        }

        static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }
    }

    public struct Rect
    {
        float m_XMin, m_YMin, m_Width, m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_XMin = x;
            m_YMin = y;
            m_Width = width;
            m_Height = height;
        }

        public float x { get { return m_XMin; } set { m_XMin = value; } }

        public float y { get { return m_YMin; } set { m_YMin = value; } }

        public float width { get { return m_Width; } set { m_Width = value; } }

        public float height { get { return m_Height; } set { m_Height = value; } }

        /// <summary>Setting it moves the left edge and keeps the right one.</summary>
        public float xMin
        {
            get { return m_XMin; }
            set
            {
                var right = xMax;
                m_XMin = value;
                m_Width = right - m_XMin;
            }
        }

        public float xMax { get { return m_Width + m_XMin; } set { m_Width = value - m_XMin; } }

        public float yMin { get { return m_YMin; } }

        public float yMax { get { return m_Height + m_YMin; } }
    }

    public struct Bounds
    {
        Vector3 m_Center, m_Extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            m_Center = center;
            m_Extents = size * 0.5f;
        }

        public Vector3 center { get { return m_Center; } }

        public Vector3 size { get { return m_Extents * 2f; } }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] keyframes;

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;

        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>A copy of the keys; setting them sorts them by time.</summary>
        public Keyframe[] keys
        {
            get { return (Keyframe[])keyframes.Clone(); }
            set { keyframes = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); }
        }

        /// <summary>Hermite interpolation with the keys' tangents; a key with an infinite tangent
        /// holds its value up to the next key. Outside the keys the wrap modes loop, ping-pong or
        /// clamp.</summary>
        public float Evaluate(float time)
        {
            var n = keyframes.Length;
            if (n == 0) return 0f;
            if (n == 1) return keyframes[0].value;
            float first = keyframes[0].time, last = keyframes[n - 1].time;
            if (time < first) time = Wrap(time, first, last, preWrapMode);
            else if (time > last) time = Wrap(time, first, last, postWrapMode);
            var i = 0;
            while (i < n - 2 && time >= keyframes[i + 1].time) i++;
            var lhs = keyframes[i];
            var rhs = keyframes[i + 1];
            var dx = rhs.time - lhs.time;
            if (dx == 0f || lhs.outTangent == float.PositiveInfinity || rhs.inTangent == float.PositiveInfinity) return lhs.value;
            var t = (time - lhs.time) / dx;
            var t2 = t * t;
            var t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * lhs.value + (t3 - 2f * t2 + t) * lhs.outTangent * dx
                + (t3 - t2) * rhs.inTangent * dx + (3f * t2 - 2f * t3) * rhs.value;
        }

        static float Wrap(float time, float first, float last, WrapMode mode)
        {
            var length = last - first;
            if (length <= 0f || (mode != WrapMode.Loop && mode != WrapMode.PingPong)) return Mathf.Clamp(time, first, last);
            var period = mode == WrapMode.Loop ? length : length * 2f;
            var r = time - first;
            r -= (float)Math.Floor(r / period) * period;
            return first + (mode == WrapMode.Loop ? r : length - Math.Abs(r - length));
        }
    }

    public struct LayerMask
    {
        /// <summary>Unity's built-in layers, then the game's from 8 up.</summary>
        static readonly string[] layerNames =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Character", "Normal", "Normal+1", "Normal+2", "Sticky", "Sticky+1", "Sticky+2",
            "SlideWall", "SlideWall+1", "SlideWall+2", "Barrel", "Bouncy", "Lethal",
            "LevelObjectSurface", "AreaForceField",
        };

        int mask;

        public int value { get { return mask; } set { mask = value; } }

        public static implicit operator int(LayerMask m) { return m.mask; }

        public static implicit operator LayerMask(int intVal) { return new LayerMask { mask = intVal }; }

        /// <summary>The layer's index, -1 for a name that no layer has.</summary>
        public static int NameToLayer(string layerName)
        {
            // The layer names come from a fixed table in this stub, whereas Unity reads them from
            // the project's layer settings.
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(layerNames, layerName);
        }
    }
}

namespace UnityEngine
{
    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>0 to 1, both inclusive.</summary>
        public static float value { get { return (float)(random.Next() / (double)(int.MaxValue - 1)); } }

        /// <summary>min to max, both inclusive.</summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }

        /// <summary>min inclusive to max exclusive; min if they are equal; (max, min] if max is below min.</summary>
        public static int Range(int min, int max)
        {
            if (min < max) return (int)(min + random.NextInt64((long)max - min));
            if (min > max) return (int)(min - random.NextInt64((long)min - max));
            return min;
        }
    }
}
