// Stand-in for the Unity engine: vectors, rotations and the math the scripts call. Not the engine's
// code; written from how the scripts in src/ use it.
using System;

namespace UnityEngine
{
    // Public fields only, so a vector serializes as plain x and y.
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator *(float d, Vector2 a) { return a * d; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    // Holds the Euler angles it was made from; Transform.right turns them into a direction.
    public struct Quaternion
    {
        internal Vector3 euler;

        public static Quaternion Euler(float x, float y, float z) { return new Quaternion { euler = new Vector3(x, y, z) }; }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 180f / MathF.PI;

        public static int FloorToInt(float f) { return (int)MathF.Floor(f); }
        public static float Atan2(float y, float x) { return MathF.Atan2(y, x); }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) { generator = new System.Random(seed); }

        // The upper bound is excluded.
        public static int Range(int minInclusive, int maxExclusive) { return generator.Next(minInclusive, maxExclusive); }
    }
}
