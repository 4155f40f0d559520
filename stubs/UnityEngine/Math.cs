// Stand-in for the Unity engine, not the engine itself: vectors, Mathf and Random, with only the
// members the game's scripts, iTween and this stand-in call.
using System;

namespace UnityEngine {
  public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) {
      this.x = x;
      this.y = y;
    }

    public static Vector2 zero { get { return new Vector2(0f, 0f); } }
    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
  }

  public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
    public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
    public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }
    public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }

    /// <summary>From a to b by t, with t clamped to 0..1.</summary>
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
      t = Math.Clamp(t, 0f, 1f);
      return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }
  }

  public struct Quaternion {
    public static Quaternion identity { get { return new Quaternion(); } }
  }

  public static class Mathf {
    public const float Rad2Deg = 57.29578f;

    public static float Max(float a, float b) { return a > b ? a : b; }
    public static float Min(float a, float b) { return a < b ? a : b; }
    public static float Abs(float f) { return Math.Abs(f); }
    public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
    public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
    /// <summary>Rounds halves to the even integer.</summary>
    public static int RoundToInt(float f) { return (int)Math.Round(f); }
    public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
    public static int FloorToInt(float f) { return (int)Math.Floor(f); }

    /// <summary>The shortest signed turn from current to target, in -180..180 degrees.</summary>
    public static float DeltaAngle(float current, float target) {
      float delta = (target - current) % 360f;
      if (delta < 0f) delta += 360f;
      return delta > 180f ? delta - 360f : delta;
    }
  }

  public static class Random {
    static readonly System.Random source = new System.Random();

    /// <summary>An int from min up to max, max excluded.</summary>
    public static int Range(int min, int max) {
      return min < max ? source.Next(min, max) : min;
    }

    /// <summary>A float from min to max, both included.</summary>
    public static float Range(float min, float max) {
      return min + (max - min) * (float)(source.Next() / (double)(int.MaxValue - 1));
    }
  }
}
