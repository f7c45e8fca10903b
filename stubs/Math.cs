// Stand-in for Unity's Vector3, Quaternion, Time and Random, on System.Numerics. Euler angles are in
// degrees and in Unity's order: z, then x, then y.
using System;
using N = System.Numerics;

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

    Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
    internal N.Vector3 Numerics => new N.Vector3(x, y, z);

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 down => new Vector3(0, -1, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => Numerics.Length();
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.Numerics + b.Numerics);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.Numerics - b.Numerics);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.Numerics * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.Numerics / d);
    public static Vector3 operator *(Quaternion r, Vector3 v) => new Vector3(N.Vector3.Transform(v.Numerics, r.q));
  }

  public struct Quaternion
  {
    internal N.Quaternion q;
    const float Deg = MathF.PI / 180;

    Quaternion(N.Quaternion q) { this.q = q; }

    public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
    public static Quaternion Euler(float x, float y, float z) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Deg, x * Deg, z * Deg));
    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);
    public static Quaternion Inverse(Quaternion r) => new Quaternion(N.Quaternion.Inverse(r.q));
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);

    // Turns forward (z) to the direction, keeping up above it.
    public static Quaternion LookRotation(Vector3 forward)
    {
      Vector3 f = forward.normalized;
      return Euler(-MathF.Asin(Math.Clamp(f.y, -1, 1)) / Deg, MathF.Atan2(f.x, f.z) / Deg, 0);
    }

    // Degrees, each from 0 to 360.
    public Vector3 eulerAngles
    {
      get
      {
        float x = MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
        float y = MathF.Atan2(2 * (q.X * q.Z + q.W * q.Y), 1 - 2 * (q.X * q.X + q.Y * q.Y));
        float z = MathF.Atan2(2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z));
        return new Vector3(Degrees(x), Degrees(y), Degrees(z));
      }
    }

    static float Degrees(float radians) => (radians / Deg % 360 + 360) % 360;
  }

  public static class Time
  {
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
    public static int frameCount { get; internal set; }
  }

  public static class Random
  {
    static readonly System.Random random = new System.Random();
    /// <summary>
    /// The result is never max itself, since NextDouble stays below 1, whereas Unity's float Range
    /// includes max.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
  }
}
