// Stand-in for UnityEngine's Vector2, Vector3, Color, Mathf and Random (no engine here).
using System;
using System.Globalization;

namespace UnityEngine {

public struct Vector2 {
	public float x, y;

	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public override string ToString() { return "(" + Mathf.F(x, "F1") + ", " + Mathf.F(y, "F1") + ")"; }
}

public struct Vector3 : IEquatable<Vector3> {
	public float x, y, z;

	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public Vector3(float x, float y) : this(x, y, 0f) {}

	public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
	public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator *(float d, Vector3 a) { return a * d; }
	public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	// Equal when closer than 1e-5, as in Unity.
	public static bool operator ==(Vector3 a, Vector3 b) { var d = a - b; return d.x * d.x + d.y * d.y + d.z * d.z < 1e-10f; }
	public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
	public bool Equals(Vector3 o) { return x == o.x && y == o.y && z == o.z; }
	public override bool Equals(object o) { return o is Vector3 v && Equals(v); }
	public override int GetHashCode() { return HashCode.Combine(x, y, z); }

	public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
		t = Mathf.Clamp01(t);
		return a * (1f - t) + b * t;
	}
	public override string ToString() { return "(" + Mathf.F(x, "F1") + ", " + Mathf.F(y, "F1") + ", " + Mathf.F(z, "F1") + ")"; }
}

public struct Color {
	public float r, g, b, a;

	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public Color(float r, float g, float b) : this(r, g, b, 1f) {}

	public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
	public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

	public static Color Lerp(Color x, Color y, float t) {
		t = Mathf.Clamp01(t);
		float s = 1f - t;
		return new Color(x.r * s + y.r * t, x.g * s + y.g * t, x.b * s + y.b * t, x.a * s + y.a * t);
	}
	public override string ToString() {
		return "RGBA(" + Mathf.F(r, "F3") + ", " + Mathf.F(g, "F3") + ", " + Mathf.F(b, "F3") + ", " + Mathf.F(a, "F3") + ")";
	}
}

public static class Mathf {
	internal static string F(float v, string format) { return v.ToString(format, CultureInfo.InvariantCulture); }

	public static float Abs(float f) { return Math.Abs(f); }
	public static int Abs(int i) { return Math.Abs(i); }
	public static float Floor(float f) { return (float)Math.Floor(f); }
	public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
	public static int RoundToInt(float f) { return (int)Math.Round(f); }
	public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
	public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
	public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
	public static float Lerp(float a, float b, float t) { t = Clamp01(t); return a * (1f - t) + b * t; }
	public static float Min(float a, float b) { return a < b ? a : b; }
	public static int Min(int a, int b) { return a < b ? a : b; }
	public static float Max(float a, float b) { return a > b ? a : b; }
	public static int Max(int a, int b) { return a > b ? a : b; }
	public static bool Approximately(float a, float b) {
		return Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
	}
}

public static class Random {
	static System.Random rng = new System.Random();

	/// <summary>
	/// Seeds System.Random, so a seed repeats its own sequence here but not the numbers Unity's
	/// generator gives for that seed.
	/// </summary>
	public static void InitState(int seed) { rng = new System.Random(seed); }
	internal static void Forget() { rng = new System.Random(); }

	// In [0, 1], both ends included.
	public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }
	public static float Range(float min, float max) { return min + value * (max - min); }
	// max is excluded; min when the range is empty.
	public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
}

}
