// Replacement for the maker's MideTra utility library (not their code): only the members the game calls.
using System;

namespace MideTra.Math {

public interface IRandom {
   void Init(uint seed);
   float Generate(float min, float max);
   float GenerateFloat();
}

// xorshift128 generator
public class Xorshift : IRandom {
   private uint x, y, z, w;

   public Xorshift() { Init(88675123); }

   public void Init(uint seed) {
      // splitmix-style scrambling so that nearby seeds give unrelated streams
      x = Mix(seed + 0x9E3779B9u); y = Mix(x); z = Mix(y); w = Mix(z);
      if ((x | y | z | w) == 0) { w = 1; }
   }

   private static uint Mix(uint v) {
      v ^= v >> 16; v *= 0x7feb352d; v ^= v >> 15; v *= 0x846ca68b; v ^= v >> 16;
      return v;
   }

   public uint Next() {
      uint t = x ^ (x << 11);
      x = y; y = z; z = w;
      w = w ^ (w >> 19) ^ t ^ (t >> 8);
      return w;
   }

   public float GenerateFloat() { return (Next() >> 8) / 16777216f; }
   public float Generate(float min, float max) { return min + GenerateFloat() * (max - min); }
   // [min, max)
   public int Generate(int min, int max) { return max <= min ? min : min + (int)(Next() % (uint)(max - min)); }
}

// TinyMT 32-bit generator (Saito & Matsumoto)
public class TinyMT : IRandom {
   private const uint MAT1 = 0x8f7011ee, MAT2 = 0xfc78ff1f, TMAT = 0x3793fdff;
   private readonly uint[] s = new uint[4];

   public TinyMT() { Init(1); }

   public void Init(uint seed) {
      s[0] = seed; s[1] = MAT1; s[2] = MAT2; s[3] = TMAT;
      for (uint i = 1; i < 8; i++) {
         uint p = s[(i - 1) & 3];
         s[i & 3] ^= i + 1812433253u * (p ^ (p >> 30));
      }
      if ((s[0] & 0x7fffffff) == 0 && s[1] == 0 && s[2] == 0 && s[3] == 0) {
         s[0] = 'T'; s[1] = 'I'; s[2] = 'N'; s[3] = 'Y';
      }
      for (int i = 0; i < 8; i++) { NextState(); }
   }

   private void NextState() {
      uint y = s[3];
      uint x = (s[0] & 0x7fffffff) ^ s[1] ^ s[2];
      x ^= x << 1;
      y ^= (y >> 1) ^ x;
      s[0] = s[1]; s[1] = s[2]; s[2] = x ^ (y << 10); s[3] = y;
      if ((y & 1) != 0) { s[1] ^= MAT1; s[2] ^= MAT2; }
   }

   public uint Next() {
      NextState();
      uint t0 = s[3], t1 = s[0] + (s[2] >> 8);
      t0 ^= t1;
      if ((t1 & 1) != 0) { t0 ^= TMAT; }
      return t0;
   }

   public float GenerateFloat() { return (Next() >> 8) / 16777216f; }
   public float Generate(float min, float max) { return min + GenerateFloat() * (max - min); }
}

// Not random: the same value for the same seed, every call
public class NonRandomMock : IRandom {
   private uint seed;
   public void Init(uint seed) { this.seed = seed; }
   public float GenerateFloat() { return (seed % 997) / 997f; }
   public float Generate(float min, float max) { return min + GenerateFloat() * (max - min); }
}

public class RandomRange {
   public int min, max;
   public RandomRange() { }
   public RandomRange(int min, int max) { this.min = min; this.max = max; }
}

public static class MathUtil {
   public static float Interpolate(float p, float from, float to) { return from + (to - from) * p; }

   public static float Modulus(float value, float modulus) { return ((value % modulus) + modulus) % modulus; }

   // true if time is in [from, to) on a 24-hour clock; the interval may cross midnight
   public static bool InsideDailyInterval(float time, float from, float to) {
      time = Modulus(time, 24f);
      return from <= to ? (time >= from && time < to) : (time >= from || time < to);
   }
}

public static class VectorUtil {
   public static float Distance(float x1, float y1, float x2, float y2) {
      float dx = x2 - x1, dy = y2 - y1;
      return (float)System.Math.Sqrt(dx * dx + dy * dy);
   }
}

}
