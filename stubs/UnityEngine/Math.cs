// Stand-in for the Unity engine's maths: vectors, quaternions, matrices, colours, Rect, Mathf and a
// seeded Random (a fresh player starts from the same seed, so runs repeat).
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public float sqrMagnitude { get { return x * x + y * y; } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static bool operator ==(Vector2 a, Vector2 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override bool Equals(object o) { return o is Vector2 v && v.x == x && v.y == y; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; this.z = 0; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && v.x == x && v.y == y && v.z == z; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		// Unity's order: Z, then X, then Y (degrees).
		public static Quaternion Euler(Vector3 e)
		{
			Quaternion qx = AngleAxis(e.x, Vector3.right), qy = AngleAxis(e.y, Vector3.up), qz = AngleAxis(e.z, Vector3.forward);
			return qy * qx * qz;
		}

		public static Quaternion Euler(float x, float y, float z) { return Euler(new Vector3(x, y, z)); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			double h = angle * Math.PI / 360.0;
			float s = (float)Math.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public Vector3 eulerAngles
		{
			get {
				Matrix4x4 m = Matrix4x4.Rotate(this);
				double sx = -m.m12;
				double ex = Math.Asin(Math.Max(-1, Math.Min(1, sx)));
				double ey, ez;
				if (Math.Abs(sx) < 0.9999) {
					ey = Math.Atan2(m.m02, m.m22);
					ez = Math.Atan2(m.m10, m.m11);
				} else {
					ey = Math.Atan2(-m.m20, m.m00);
					ez = 0;
				}
				return new Vector3(Deg(ex), Deg(ey), Deg(ez));
			}
		}

		private static float Deg(double r)
		{
			double d = r * 180.0 / Math.PI;
			if (d < 0) d += 360.0;
			if (d >= 359.9995) d = 0;
			return (float)d;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) { return Matrix4x4.Rotate(q).MultiplyVector(v); }
	}

	public struct Matrix4x4
	{
		public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

		public float this[int row, int col]
		{
			get {
				switch (row * 4 + col) {
				case 0: return m00; case 1: return m01; case 2: return m02; case 3: return m03;
				case 4: return m10; case 5: return m11; case 6: return m12; case 7: return m13;
				case 8: return m20; case 9: return m21; case 10: return m22; case 11: return m23;
				case 12: return m30; case 13: return m31; case 14: return m32; default: return m33;
				}
			}
			set {
				switch (row * 4 + col) {
				case 0: m00 = value; break; case 1: m01 = value; break; case 2: m02 = value; break; case 3: m03 = value; break;
				case 4: m10 = value; break; case 5: m11 = value; break; case 6: m12 = value; break; case 7: m13 = value; break;
				case 8: m20 = value; break; case 9: m21 = value; break; case 10: m22 = value; break; case 11: m23 = value; break;
				case 12: m30 = value; break; case 13: m31 = value; break; case 14: m32 = value; break; default: m33 = value; break;
				}
			}
		}

		public static Matrix4x4 identity { get { return new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1, m33 = 1 }; } }

		public static Matrix4x4 Scale(Vector3 s) { return new Matrix4x4 { m00 = s.x, m11 = s.y, m22 = s.z, m33 = 1 }; }

		public static Matrix4x4 Translate(Vector3 t) { Matrix4x4 m = identity; m.m03 = t.x; m.m13 = t.y; m.m23 = t.z; return m; }

		public static Matrix4x4 Rotate(Quaternion q)
		{
			float x = q.x, y = q.y, z = q.z, w = q.w;
			return new Matrix4x4 {
				m00 = 1 - 2 * (y * y + z * z), m01 = 2 * (x * y - z * w), m02 = 2 * (x * z + y * w),
				m10 = 2 * (x * y + z * w), m11 = 1 - 2 * (x * x + z * z), m12 = 2 * (y * z - x * w),
				m20 = 2 * (x * z - y * w), m21 = 2 * (y * z + x * w), m22 = 1 - 2 * (x * x + y * y),
				m33 = 1,
			};
		}

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return Translate(pos) * Rotate(q) * Scale(s); }

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			var r = new Matrix4x4();
			for (int i = 0; i < 4; i++) {
				for (int j = 0; j < 4; j++) {
					float sum = 0;
					for (int k = 0; k < 4; k++) sum += a[i, k] * b[k, j];
					r[i, j] = sum;
				}
			}
			return r;
		}

		public Vector3 MultiplyPoint3x4(Vector3 p)
		{
			return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23);
		}

		public Vector3 MultiplyPoint(Vector3 p)
		{
			Vector3 v = MultiplyPoint3x4(p);
			float w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
			return w == 0 ? v : v / w;
		}

		public Vector3 MultiplyVector(Vector3 v)
		{
			return new Vector3(m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z);
		}

		// General 4x4 inverse (Gauss-Jordan).
		public Matrix4x4 inverse
		{
			get {
				var a = new double[4, 8];
				for (int i = 0; i < 4; i++) { for (int j = 0; j < 4; j++) a[i, j] = this[i, j]; a[i, i + 4] = 1; }
				for (int c = 0; c < 4; c++) {
					int p = c;
					for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[p, c])) p = r;
					if (Math.Abs(a[p, c]) < 1e-12) return new Matrix4x4();
					for (int j = 0; j < 8; j++) { double t = a[c, j]; a[c, j] = a[p, j]; a[p, j] = t; }
					double d = a[c, c];
					for (int j = 0; j < 8; j++) a[c, j] /= d;
					for (int r = 0; r < 4; r++) {
						if (r == c) continue;
						double f = a[r, c];
						for (int j = 0; j < 8; j++) a[r, j] -= f * a[c, j];
					}
				}
				var m = new Matrix4x4();
				for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) m[i, j] = (float)a[i, j + 4];
				return m;
			}
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color operator *(Color c, float f) { return new Color(c.r * f, c.g * f, c.b * f, c.a * f); }
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object o) { return o is Color c && c == this; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
		public bool Contains(Vector2 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Clamp(float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
		public static int Clamp(int v, int min, int max) { return v < min ? min : (v > max ? max : v); }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float MoveTowards(float current, float target, float maxDelta) { return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta; }
		public static int Max(int a, int b) { return a > b ? a : b; }
	}

	public static class Random
	{
		private static System.Random s_Random = new System.Random(0);

		public static void InitState(int seed) { s_Random = new System.Random(seed); }
		/// <summary>
		/// Drawn from [0, 1), so 1 never comes out; Unity's Random.value can also return 1.
		/// </summary>
		public static float value { get { return (float)s_Random.NextDouble(); } }
		/// <summary>
		/// Follows value, so max is never reached; Unity's float Range includes max.
		/// </summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return max <= min ? min : s_Random.Next(min, max); }

		public static Vector3 insideUnitSphere
		{
			get {
				while (true) {
					var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}

		public static Vector2 insideUnitCircle
		{
			get {
				while (true) {
					var v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (v.x * v.x + v.y * v.y <= 1f) return v;
				}
			}
		}
	}
}
