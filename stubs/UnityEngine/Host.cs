// Stand-in for the Unity engine (not Unity): plain object tree so the game's code can run on .NET.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using UnityEngine.EventSystems;

namespace UnityEngine {
   // Not a Unity type: the hook the host program drives (scene, frame loop, reset), doing the engine's part.
   public static class Host {
      internal static readonly List<GameObject> roots = new List<GameObject>();
      static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

      public static IEnumerable<GameObject> Roots => roots.ToArray();

      public static GameObject LoadScene(string prefabPath) {
         var prefab = Resources.Load(prefabPath) as GameObject;
         if (prefab == null) throw new FileNotFoundException("No prefab Resources/" + prefabPath + ".prefab");
         return Cloner.Clone(prefab, null, prefabPath.Substring(prefabPath.LastIndexOf('/') + 1));
      }

      public static void RunFrame(float deltaTime) {
         Time.deltaTime = deltaTime;
         Time.time += deltaTime;
         Time.frameCount++;
         try {
            var list = new List<MonoBehaviour>();
            foreach (var g in All())
               foreach (var c in g.comps)
                  if (c is MonoBehaviour mb && mb.enabled) list.Add(mb);
            foreach (var mb in list) {
               if (!Live(mb) || mb.started) continue;
               if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
               mb.started = true;
               Call(mb, "Start");
            }
            foreach (var mb in list) if (Live(mb) && mb.started) Call(mb, "Update");
            foreach (var mb in list) if (Live(mb) && mb.started) Call(mb, "LateUpdate");
         } finally {
            Input.EndFrame();
         }
      }

      public static void Reset() {
         foreach (var r in roots.ToArray()) Object.Destroy(r);
         roots.Clear();
         Resources.UnloadUnusedAssets();
         Time.deltaTime = Time.time = 0;
         Time.frameCount = 0;
         Input.Reset();
         EventSystem.s_current = null;
      }

      static bool Live(MonoBehaviour mb) => mb && mb.enabled && mb.gameObject.activeInHierarchy;

      // Active scene objects: roots in order, depth-first.
      internal static List<GameObject> All() {
         var list = new List<GameObject>();
         foreach (var r in roots) Walk(r, list);
         return list;
      }
      static void Walk(GameObject g, List<GameObject> list) {
         if (!g.active) return;
         list.Add(g);
         foreach (var k in g.transform.kids) Walk(k.gameObject, list);
      }

      // Calls Awake on not-yet-awoken MonoBehaviours of an active scene subtree.
      internal static void Wake(GameObject g) {
         if (!g.inScene || g.destroyed || !g.activeInHierarchy) return;
         var list = new List<GameObject>();
         Walk(g, list);
         foreach (var o in list)
            foreach (var c in o.comps.ToArray())
               if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed) {
                  mb.awoken = true;
                  Call(mb, "Awake");
               }
      }

      // Message methods by reflection: any access level, declared on the type or a base; cached per type.
      internal static void Call(MonoBehaviour mb, string name) {
         var t = mb.GetType();
         if (!methods.TryGetValue((t, name), out var m)) {
            for (var b = t; m == null && b != null && b != typeof(MonoBehaviour); b = b.BaseType)
               m = b.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            methods[(t, name)] = m;
         }
         // The result is dropped, so a message method written as an IEnumerator never runs its
         // body. Exceptions propagate out of RunFrame unwrapped, skipping the remaining scripts
         // that frame. Unity runs such a Start as a coroutine, and it logs a script's exception
         // and carries on.
         m?.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
      }
   }

   public static class Time {
      /// <summary>
      /// Set only by Host.RunFrame from the delta it is passed, and zeroed by Host.Reset, unlike
      /// Unity, where the engine measures real frame time.
      /// </summary>
      public static float deltaTime { get; internal set; }
      public static float time { get; internal set; }
      public static int frameCount { get; internal set; }
   }

   public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32, F5 = 286, F9 = 290 }

   public struct Touch {
      public int fingerId { get; set; }
   }

   public static class Input {
      static readonly HashSet<int> buttons = new HashSet<int>();
      static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

      public static Vector3 mousePosition { get; private set; }
      /// <summary>
      /// Fixed at zero, and GetTouch gives an empty Touch for any index, unlike Unity, which
      /// reports the current touches.
      /// </summary>
      public static int touchCount => 0;
      public static Touch GetTouch(int index) => new Touch();
      /// <summary>
      /// The Down and held checks give the same answer: true from a press until EndFrame runs at
      /// the end of the next RunFrame. In Unity, GetMouseButton and GetKey stay true while held and
      /// the Down forms only in the first frame; the key checks below behave like these.
      /// </summary>
      public static bool GetMouseButtonDown(int button) => buttons.Contains(button);
      public static bool GetMouseButton(int button) => buttons.Contains(button);
      public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
      public static bool GetKey(KeyCode key) => keys.Contains(key);

      // For the host: input seen during the next RunFrame only.
      public static void SetMousePosition(Vector3 position) => mousePosition = position;
      public static void PressMouseButton(int button) => buttons.Add(button);
      public static void PressKey(KeyCode key) => keys.Add(key);
      internal static void EndFrame() { buttons.Clear(); keys.Clear(); }
      internal static void Reset() { EndFrame(); mousePosition = default; }
   }

   public static class Debug {
      public static bool quiet;
      public static void Log(object message) { if (!quiet) Console.Out.WriteLine(message); }
      public static void LogWarning(object message) => Console.Out.WriteLine("[warning] " + message);
      public static void LogError(object message) => Console.Out.WriteLine("[error] " + message);
      /// <summary>
      /// Prints only the x and y of both ends; color and duration are ignored and nothing is drawn,
      /// unlike Unity, which draws in the Scene view.
      /// </summary>
      public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) {
         Console.Out.WriteLine("[drawline] (" + Mathf.F(start.x) + "," + Mathf.F(start.y) + ")->(" + Mathf.F(end.x) + "," + Mathf.F(end.y) + ")");
      }
   }

   public static class Application {
      /// <summary>
      /// Taken from the GAME_DATA_PATH environment variable when set, else a folder under the local
      /// application data folder, and created on each read; Unity picks this path per platform.
      /// </summary>
      public static string persistentDataPath {
         get {
            string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
            if (string.IsNullOrEmpty(p))
               p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TowerGame");
            Directory.CreateDirectory(p);
            return p;
         }
      }
   }

   // Reads Resources/<path>.<ext> beside the running program; absent file: null.
   public static class Resources {
      static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
      /// <summary>
      /// Only these file kinds load; a request for any other type, such as a Sprite, gives null,
      /// while Unity loads any imported asset type.
      /// </summary>
      static readonly (string ext, Type type)[] kinds = {
         (".prefab", typeof(GameObject)), (".json", typeof(TextAsset)), (".txt", typeof(TextAsset)), (".mat", typeof(Material))
      };

      public static Object Load(string path) => Load(path, typeof(Object));
      public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
      public static Object Load(string path, Type systemTypeInstance) {
         string name = path.Substring(path.LastIndexOf('/') + 1);
         foreach (var (ext, type) in kinds) {
            if (!systemTypeInstance.IsAssignableFrom(type)) continue;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
            if (cache.TryGetValue(file, out var o) && o) return o;
            if (!File.Exists(file)) continue;
            // A .mat file gives an empty Material named after the path, with its contents unread.
            if (ext == ".prefab") o = Prefab.Load(file, name);
            else if (ext == ".mat") o = new Material { name = name };
            else o = new TextAsset(File.ReadAllBytes(file)) { name = name };
            return cache[file] = o;
         }
         return null;
      }
      public static void UnloadUnusedAssets() => cache.Clear();
   }

   // Prefab text: one line per object, "path: Item, Item(field=path), tag=T, inactive, pos=x;y, size=w;h".
   static class Prefab {
      static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
      static bool probed;

      internal static GameObject Load(string file, string rootName) {
         var objs = new Dictionary<string, GameObject>();
         var root = objs["."] = new GameObject(rootName, false);
         var links = new List<(Component c, FieldInfo f, string path, string where)>();
         var lines = File.ReadAllLines(file, Encoding.UTF8);
         for (int n = 0; n < lines.Length; n++) {
            string line = lines[n].Trim(), where = file + ":" + (n + 1);
            if (line.Length == 0 || line[0] == '#') continue;
            int colon = line.IndexOf(':');
            if (colon < 0) throw new FormatException(where + ": expected 'path: items'");
            var go = Obj(objs, line.Substring(0, colon));
            foreach (var raw in Split(line.Substring(colon + 1))) {
               string item = raw.Trim();
               int eq = item.IndexOf('='), par = item.IndexOf('(');
               if (item.Length == 0 || item == "Transform") continue;
               if (item == "inactive") go.SetActive(false);
               else if (eq > 0 && (par < 0 || eq < par)) {
                  string key = item.Substring(0, eq).Trim(), val = item.Substring(eq + 1).Trim();
                  if (key == "tag") go.tag = val;
                  else if (key == "pos") {
                     var v = Nums(val, where);
                     go.transform.localPosition = new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
                  } else if (key == "size") {
                     var v = Nums(val, where);
                     go.MakeRect().sizeDelta = new Vector2(v[0], v[1]);
                  } else throw new FormatException(where + ": unknown setting '" + key + "'");
               } else {
                  string tn = (par < 0 ? item : item.Substring(0, par)).Trim();
                  var type = Resolve(tn) ?? throw new TypeLoadException("Prefab " + file + ": unknown component type '" + tn + "'");
                  var c = go.AddComponent(type);
                  if (par < 0) continue;
                  if (!item.EndsWith(")")) throw new FormatException(where + ": missing ')' after " + tn);
                  foreach (var arg in item.Substring(par + 1, item.Length - par - 2).Split(',')) {
                     if (arg.Trim().Length == 0) continue;
                     int e = arg.IndexOf('=');
                     if (e < 0) throw new FormatException(where + ": expected field=path in " + tn);
                     string fname = arg.Substring(0, e).Trim();
                     var f = type.GetField(fname, BindingFlags.Instance | BindingFlags.Public)
                        ?? throw new MissingFieldException("Prefab " + file + ": " + tn + " has no public field '" + fname + "'");
                     links.Add((c, f, arg.Substring(e + 1).Trim(), where));
                  }
               }
            }
         }
         foreach (var (c, f, path, where) in links) {
            if (!objs.TryGetValue(Norm(path), out var target)) throw new FormatException(where + ": no object at '" + path + "'");
            object v = f.FieldType == typeof(GameObject) ? target : target.GetComponent(f.FieldType);
            if (v == null) throw new FormatException(where + ": no " + f.FieldType.Name + " on '" + path + "' for field " + f.Name);
            f.SetValue(c, v);
         }
         return root;
      }

      static string Norm(string path) {
         path = path.Trim().Trim('/');
         while (path.StartsWith("./")) path = path.Substring(2);
         return path.Length == 0 ? "." : path;
      }

      // The object at a path; missing objects on the way are created plainly.
      static GameObject Obj(Dictionary<string, GameObject> objs, string path) {
         path = Norm(path);
         if (objs.TryGetValue(path, out var go)) return go;
         int slash = path.LastIndexOf('/');
         var parent = Obj(objs, slash < 0 ? "." : path.Substring(0, slash));
         go = objs[path] = new GameObject(path.Substring(slash + 1).Trim(), false);
         go.transform.SetParent(parent.transform);
         return go;
      }

      static IEnumerable<string> Split(string s) {
         int depth = 0, start = 0;
         for (int i = 0; i < s.Length; i++) {
            if (s[i] == '(') depth++;
            else if (s[i] == ')') depth--;
            else if (s[i] == ',' && depth == 0) { yield return s.Substring(start, i - start); start = i + 1; }
         }
         yield return s.Substring(start);
      }

      static float[] Nums(string s, string where) {
         var v = s.Split(';').Select(x => float.Parse(x.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
         if (v.Length < 2) throw new FormatException(where + ": expected x;y in '" + s + "'");
         return v;
      }

      // Simple (or full) type name: UnityEngine's first, then any loaded assembly; non-abstract Components only.
      static Type Resolve(string name) {
         if (types.TryGetValue(name, out var t)) return t;
         t = Search(name);
         if (t == null && !probed) {
            probed = true;
            foreach (var dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll")) {
               try { AssemblyLoadContext.Default.LoadFromAssemblyName(AssemblyName.GetAssemblyName(dll)); } catch (Exception) { }
            }
            t = Search(name);
         }
         return types[name] = t;
      }

      static Type Search(string name) {
         bool Ok(Type x) => (x.Name == name || x.FullName == name) && !x.IsAbstract && typeof(Component).IsAssignableFrom(x);
         var own = typeof(Object).Assembly;
         foreach (var a in new[] { own }.Concat(AppDomain.CurrentDomain.GetAssemblies().Where(a => a != own && !a.IsDynamic))) {
            Type[] ts;
            try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
            var t = ts.FirstOrDefault(Ok);
            if (t != null) return t;
         }
         return null;
      }
   }
}
