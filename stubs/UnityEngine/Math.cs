// Part of the stand-in for the Unity engine: not Unity's code, a plain replacement written for this
// game so that its scripts run here. Vectors, rotations about z (the game is flat), Mathf and Random.
using System;

namespace UnityEngine {
  public struct Vector2 {
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 operator *(Vector2 v, float f) { return new Vector2(v.x * f, v.y * f); }
  }

  public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public Vector3(float x, float y) : this(x, y, 0) { }

    public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

    public Vector3 normalized {
      get {
        float m = magnitude;
        return m > 1e-5f ? new Vector3(x / m, y / m, z / m) : zero;
      }
    }

    public void Normalize() { this = normalized; }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }

    public override string ToString() { return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }

    /// <summary>Turns v by deg degrees about the z axis.</summary>
    internal static Vector3 Rotate(float deg, Vector3 v) {
      double r = deg * Math.PI / 180;
      float c = (float)Math.Cos(r), s = (float)Math.Sin(r);
      return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
    }
  }

  /// <summary>Only turns about z occur in this game, so the angle about z is all a rotation holds.</summary>
  public struct Quaternion {
    internal float angle;

    public static Quaternion Euler(float x, float y, float z) { return new Quaternion { angle = z }; }
    public Vector3 eulerAngles { get { return new Vector3(0, 0, Mathf.Repeat(angle, 360)); } }
  }

  public static class Mathf {
    public const float PI = (float)Math.PI;

    public static float Abs(float f) { return Math.Abs(f); }
    public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
    public static float Repeat(float t, float length) { return t - (float)Math.Floor(t / length) * length; }

    /// <summary>Goes from current toward target the shorter way round, by at most maxDelta degrees.</summary>
    public static float MoveTowardsAngle(float current, float target, float maxDelta) {
      float delta = Repeat(target - current + 180, 360) - 180;
      if (Math.Abs(delta) <= maxDelta) return target;
      return current + Math.Sign(delta) * maxDelta;
    }
  }

  public static class Random {
    static System.Random s_random = new System.Random();

    public static int seed { set { s_random = new System.Random(value); } }

    /// <summary>The maximum is left out.</summary>
    public static int Range(int min, int max) { return min < max ? s_random.Next(min, max) : min; }

    /// <summary>The maximum is included.</summary>
    public static float Range(float min, float max) {
      return min + (max - min) * (float)(s_random.Next(int.MaxValue) / (double)(int.MaxValue - 1));
    }

    public static Vector2 insideUnitCircle {
      get {
        while (true) {
          Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
          if (v.x * v.x + v.y * v.y <= 1) return v;
        }
      }
    }
  }
}
