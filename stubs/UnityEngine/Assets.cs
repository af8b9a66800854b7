// Stand-in for the Unity engine (not Unity): plain object tree so the game's code can run on .NET.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine {
   public enum TextureFormat { RGBA32 = 4 }

   public class Texture : Object {
      public virtual int width => 0;
      public virtual int height => 0;
   }

   // Keeps its size and pixels (row 0 = bottom, as Unity); nothing is drawn.
   public sealed class Texture2D : Texture {
      int w, h;
      Color[] pixels;

      public Texture2D(int width, int height) => Resize(width, height);
      /// <summary>
      /// The format and mipChain arguments are ignored here, while Unity uses them to pick the
      /// texture's storage and mipmaps.
      /// </summary>
      public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }
      public override int width => w;
      public override int height => h;

      void Resize(int width, int height) {
         w = Math.Max(0, width);
         h = Math.Max(0, height);
         pixels = new Color[w * h];
      }
      internal override Object Copy() {
         var t = (Texture2D)base.Copy();
         t.pixels = (Color[])pixels.Clone();
         return t;
      }

      public Color[] GetPixels() => (Color[])pixels.Clone();
      public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
      /// <summary>
      /// Does nothing in this stub; in Unity, Apply uploads the pixel changes to the GPU.
      /// </summary>
      public void Apply() { }

      public byte[] EncodeToPNG() {
         if (destroyed) throw new NullReferenceException("The Texture2D has been destroyed");
         var idat = new MemoryStream();
         using (var z = new ZLibStream(idat, CompressionLevel.Optimal, true)) {
            var row = new byte[w * 4 + 1];
            for (int y = h - 1; y >= 0; y--) {
               for (int x = 0; x < w; x++) {
                  var c = pixels[y * w + x];
                  row[1 + x * 4] = B(c.r);
                  row[2 + x * 4] = B(c.g);
                  row[3 + x * 4] = B(c.b);
                  row[4 + x * 4] = B(c.a);
               }
               z.Write(row, 0, row.Length);
            }
         }
         var png = new MemoryStream();
         png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
         var ihdr = new byte[13];
         BE(ihdr, 0, w);
         BE(ihdr, 4, h);
         ihdr[8] = 8;  // bit depth
         ihdr[9] = 6;  // RGBA
         Chunk(png, "IHDR", ihdr);
         Chunk(png, "IDAT", idat.ToArray());
         Chunk(png, "IEND", new byte[0]);
         return png.ToArray();
      }

      // Reads the PNG's size only; the pixels are left blank.
      public bool LoadImage(byte[] data) {
         if (data == null || data.Length < 24 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71
               || Encoding.ASCII.GetString(data, 12, 4) != "IHDR") return false;
         Resize(BE(data, 16), BE(data, 20));
         return true;
      }

      static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);
      static void BE(byte[] b, int at, int v) {
         b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
      }
      static int BE(byte[] b, int at) => (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];

      static void Chunk(Stream s, string type, byte[] data) {
         var head = new byte[8];
         BE(head, 0, data.Length);
         Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
         s.Write(head, 0, 8);
         s.Write(data, 0, data.Length);
         var crc = new byte[4];
         BE(crc, 0, (int)(Crc(Crc(0xFFFFFFFFu, head, 4, 4), data, 0, data.Length) ^ 0xFFFFFFFFu));
         s.Write(crc, 0, 4);
      }

      static uint[] crcTable;
      static uint Crc(uint c, byte[] b, int at, int len) {
         if (crcTable == null) {
            var t = new uint[256];
            for (uint n = 0; n < 256; n++) {
               uint v = n;
               for (int k = 0; k < 8; k++) v = (v & 1) != 0 ? 0xEDB88320u ^ (v >> 1) : v >> 1;
               t[n] = v;
            }
            crcTable = t;
         }
         for (int i = at; i < at + len; i++) c = crcTable[(c ^ b[i]) & 0xFF] ^ (c >> 8);
         return c;
      }
   }

   public class Material : Object {
      readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

      internal Material() { colors["_Color"] = Color.white; }
      public Material(Material source) : this() {
         if ((object)source == null) return;
         name = source.name;
         mainTexture = source.mainTexture;
         foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
      }
      internal override Object Copy() => new Material(this);

      public Texture mainTexture { get; set; }
      public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
      public void SetColor(string name, Color value) => colors[name] = value;
      public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
   }

   public sealed class Sprite : Object { }

   public class Renderer : Component {
      public bool enabled = true;
      /// <summary>
      /// A plain field here, so reading it shares the material; Unity's renderer.material getter
      /// hands each renderer its own copy of the shared material.
      /// </summary>
      public Material material;
   }

   public sealed class MeshFilter : Component { }

   public class TextAsset : Object {
      readonly byte[] data;
      public TextAsset() : this("") { }
      public TextAsset(string text) => data = Encoding.UTF8.GetBytes(text);
      internal TextAsset(byte[] bytes) => data = bytes;
      public byte[] bytes => (byte[])data.Clone();
      public string text {
         get {
            int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(data, bom, data.Length - bom);
         }
      }
      public override string ToString() => text;
   }

   // Maps screen to world 1:1 around the camera's position.
   public sealed class Camera : Behaviour {
      /// <summary>
      /// The size is fixed here, while Unity reports the camera's actual render target size.
      /// </summary>
      public int pixelWidth = 1280, pixelHeight = 720;

      public static Camera main {
         get {
            Camera first = null;
            // When no enabled camera is tagged MainCamera, this stub falls back to the first
            // enabled camera, while Unity returns null.
            foreach (var g in Host.All())
               foreach (var c in g.comps)
                  if (c is Camera cam && cam.enabled) {
                     if (g.tag == "MainCamera") return cam;
                     if ((object)first == null) first = cam;
                  }
            return first;
         }
      }

      public Vector3 ScreenToWorldPoint(Vector3 position) {
         var p = transform.position;
         return new Vector3(position.x + p.x, position.y + p.y, 0);
      }
      public Vector3 WorldToScreenPoint(Vector3 position) {
         var p = transform.position;
         return new Vector3(position.x - p.x, position.y - p.y, 0);
      }
   }
}
