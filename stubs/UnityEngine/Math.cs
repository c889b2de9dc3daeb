// Stand-in for the Unity engine: vectors, colours, maths, random numbers and frame time, written
// from the scripts' calls. Not the engine's code.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 down => new Vector3(0, -1, 0);

        internal float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;
        internal float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        /// <summary>Degrees between the two directions; 0 when either is zero.</summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            var lengths = from.magnitude * to.magnitude;
            if (lengths == 0) return 0;
            var cos = (from.x * to.x + from.y * to.y + from.z * to.z) / lengths;
            return MathF.Acos(Mathf.Clamp(cos, -1, 1)) * (180 / MathF.PI);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);

        public static implicit operator Vector2(Vector3 v) => new Vector2 { x = v.x, y = v.y };

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Vector2
    {
        public float x, y;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            (this.r, this.g, this.b, this.a) = (r, g, b, a);
        }

        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180;

        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Abs(float f) => MathF.Abs(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);

        /// <summary>Moves by at most maxDelta degrees along the shorter way round.</summary>
        public static float MoveTowardsAngle(float current, float target, float maxDelta)
        {
            var delta = ((target - current) % 360 + 540) % 360 - 180;
            return MathF.Abs(delta) <= maxDelta ? target : current + MathF.Sign(delta) * maxDelta;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);

        /// <summary>Both bounds are included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        public static float value => generator.Next(0x1000001) / (float)0x1000000;

        public static Vector3 onUnitSphere
        {
            get
            {
                while (true)
                {
                    var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                    if (v.magnitude is > 0.001f and <= 1) return v * (1 / v.magnitude);
                }
            }
        }
    }

    /// <summary>Every frame is one fixed step, of 0.02 s unless the host sets another length.</summary>
    public static class Time
    {
        internal static double clock, levelStart;

        public static float deltaTime { get; internal set; } = 0.02f;
        public static float time => (float)clock;
        public static float timeSinceLevelLoad => (float)(clock - levelStart);
        public static float realtimeSinceStartup => time;
    }
}
