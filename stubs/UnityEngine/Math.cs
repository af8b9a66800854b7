// Stand-in for the Unity engine (not Unity): plain object tree so the game's code can run on .NET.
using System;
using System.Globalization;

namespace UnityEngine {
   public struct Vector2 {
      public float x, y;
      public Vector2(float x, float y) { this.x = x; this.y = y; }
      public static Vector2 zero => new Vector2(0, 0);
      public static Vector2 up => new Vector2(0, 1);
      public static Vector2 down => new Vector2(0, -1);
      public static Vector2 left => new Vector2(-1, 0);
      public static Vector2 right => new Vector2(1, 0);
      public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
      public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
      public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
      public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
      public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
      public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
      public override string ToString() => "(" + Mathf.F(x) + ", " + Mathf.F(y) + ")";
   }

   public struct Vector3 {
      public float x, y, z;
      public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
      public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
      public static Vector3 zero => new Vector3(0, 0, 0);
      public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
      public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
      public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
      public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
      public static float Distance(Vector3 a, Vector3 b) {
         float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
         return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
      }
      public override string ToString() => "(" + Mathf.F(x) + ", " + Mathf.F(y) + ", " + Mathf.F(z) + ")";
   }

   public struct Color {
      public float r, g, b, a;
      public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
      public Color(float r, float g, float b) : this(r, g, b, 1f) { }
      public static Color white => new Color(1, 1, 1, 1);
      public static Color black => new Color(0, 0, 0, 1);
      public static Color clear => new Color(0, 0, 0, 0);
      public override string ToString() => "RGBA(" + Mathf.F(r) + ", " + Mathf.F(g) + ", " + Mathf.F(b) + ", " + Mathf.F(a) + ")";
   }

   public struct Rect {
      public float x, y, width, height;
      public Rect(float x, float y, float width, float height) {
         this.x = x; this.y = y; this.width = width; this.height = height;
      }
      public float xMin => x;
      public float xMax => x + width;
      public float yMin => y;
      public float yMax => y + height;
      public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
      public override string ToString() => "(x:" + Mathf.F(x) + ", y:" + Mathf.F(y) + ", width:" + Mathf.F(width) + ", height:" + Mathf.F(height) + ")";
   }

   public struct Mathf {
      /// <summary>
      /// Formats with at most two decimals, no trailing zeros and the invariant culture, so a
      /// Vector2 of 1.5 and 2 prints as (1.5, 2), while Unity prints a fixed number of decimals.
      /// </summary>
      internal static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
      public static float Max(float a, float b) => a > b ? a : b;
      public static int Max(int a, int b) => a > b ? a : b;
      public static float Min(float a, float b) => a < b ? a : b;
      public static int Min(int a, int b) => a < b ? a : b;
      public static float Abs(float f) => Math.Abs(f);
      public static int Abs(int i) => Math.Abs(i);
      public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
      public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
      public static float Clamp01(float value) => Clamp(value, 0f, 1f);
      public static float Floor(float f) => (float)Math.Floor(f);
      public static int FloorToInt(float f) => (int)Math.Floor(f);
      public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
   }
}
