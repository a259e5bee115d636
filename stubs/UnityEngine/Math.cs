// Stand-in for the Unity engine, not the engine itself: the math types the game's scripts call,
// handing the work on to System.Numerics.
using System;
using SN = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);

        internal SN.Vector3 Sys => new SN.Vector3(x, y, z);
        internal static Vector3 From(SN.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => From(a.Sys + b.Sys);
        public static Vector3 operator -(Vector3 a, Vector3 b) => From(a.Sys - b.Sys);
        public static Vector3 operator -(Vector3 a) => From(-a.Sys);
        public static Vector3 operator *(Vector3 a, float d) => From(a.Sys * d);
        public static Vector3 operator /(Vector3 a, float d) => From(a.Sys / d);

        public void Scale(Vector3 scale) { x *= scale.x; y *= scale.y; z *= scale.z; }
        public static Vector3 Min(Vector3 a, Vector3 b) => From(SN.Vector3.Min(a.Sys, b.Sys));
        public static Vector3 Max(Vector3 a, Vector3 b) => From(SN.Vector3.Max(a.Sys, b.Sys));
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => From(SN.Vector3.Lerp(a.Sys, b.Sys, Mathf.Clamp01(t)));

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        internal SN.Quaternion q;

        Quaternion(SN.Quaternion q) { this.q = q; }

        public static Quaternion identity => new Quaternion(SN.Quaternion.Identity);

        public static Quaternion AngleAxis(float angle, Vector3 axis) =>
            new Quaternion(SN.Quaternion.CreateFromAxisAngle(SN.Vector3.Normalize(axis.Sys), angle * MathF.PI / 180f));

        /// <summary>Turns +z to forward, with +y kept as near to up as it can be.</summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = SN.Vector3.Normalize(forward.Sys);
            var r = SN.Vector3.Cross(SN.Vector3.UnitY, f);
            // Looking straight up or down leaves no right from up, so +x is taken.
            r = r.LengthSquared() < 1e-12f ? SN.Vector3.UnitX : SN.Vector3.Normalize(r);
            var u = SN.Vector3.Cross(f, r);
            return new Quaternion(SN.Quaternion.CreateFromRotationMatrix(new SN.Matrix4x4(
                r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) =>
            new Quaternion(SN.Quaternion.Slerp(a.q, b.q, Mathf.Clamp01(t)));
        public static Quaternion Inverse(Quaternion rotation) => new Quaternion(SN.Quaternion.Inverse(rotation.q));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion rotation, Vector3 point) =>
            Vector3.From(SN.Vector3.Transform(point.Sys, rotation.q));
    }

    public struct Matrix4x4
    {
        // Row-vector form, as System.Numerics keeps it: a point p maps to p * m.
        internal SN.Matrix4x4 m;

        internal Matrix4x4(SN.Matrix4x4 m) { this.m = m; }

        public static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale) =>
            new Matrix4x4(SN.Matrix4x4.CreateScale(scale.Sys) * SN.Matrix4x4.CreateFromQuaternion(rotation.q)
                          * SN.Matrix4x4.CreateTranslation(position.Sys));

        /// <summary>As in Unity, a * b applies b first.</summary>
        public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => new Matrix4x4(b.m * a.m);

        public Vector3 MultiplyPoint3x4(Vector3 point) => Vector3.From(SN.Vector3.Transform(point.Sys, m));
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public static class Mathf
    {
        public static int Min(int a, int b) => Math.Min(a, b);
        public static float Pow(float f, float p) => MathF.Pow(f, p);
        public static int RoundToInt(float f) => (int)MathF.Round(f);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);

        public static float SmoothStep(float from, float to, float t)
        {
            t = Clamp01(t);
            t = t * t * (3f - 2f * t);
            return from + (to - from) * t;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(new Color(1, 1, 1), 0), new GradientColorKey(new Color(1, 1, 1), 1) };

        /// <summary>Linear between the keys around time, flat before the first and after the last.</summary>
        public Color Evaluate(float time)
        {
            var before = colorKeys[0];
            foreach (var key in colorKeys)
            {
                if (key.time < time)
                {
                    before = key;
                    continue;
                }
                float t = key.time > before.time ? (time - before.time) / (key.time - before.time) : 1f;
                Color a = before.color, b = key.color;
                return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
            }
            return before.color;
        }
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        public static Vector3 onUnitSphere
        {
            get
            {
                // A point drawn in the unit ball, scaled out to its surface.
                while (true)
                {
                    var v = new SN.Vector3(source.NextSingle(), source.NextSingle(), source.NextSingle()) * 2f - SN.Vector3.One;
                    float lengthSquared = v.LengthSquared();
                    if (lengthSquared > 1e-6f && lengthSquared <= 1f) return Vector3.From(SN.Vector3.Normalize(v));
                }
            }
        }
    }
}
