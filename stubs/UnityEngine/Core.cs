// Stand-in for the Unity engine (not Unity): plain object tree so the game's code can run on .NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine {
   [AttributeUsage(AttributeTargets.Field)]
   public sealed class SerializeField : Attribute { }

   public class Object {
      internal string _name;
      internal bool destroyed;

      public string name {
         get { return this is Component c && c._go != null ? c._go._name : _name; }
         set { if (this is Component c && c._go != null) c._go._name = value; else _name = value; }
      }

      static bool Alive(Object o) => (object)o != null && !o.destroyed;
      public static implicit operator bool(Object exists) => Alive(exists);
      // Unity semantics: a destroyed object equals null.
      public static bool operator ==(Object x, Object y) {
         if ((object)x == null) return !Alive(y);
         if ((object)y == null) return !Alive(x);
         return ReferenceEquals(x, y);
      }
      public static bool operator !=(Object x, Object y) => !(x == y);
      public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
      public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
      public override string ToString() => name + " (" + GetType().FullName + ")";

      internal virtual Object Copy() {
         var o = (Object)MemberwiseClone();
         o.destroyed = false;
         return o;
      }

      public static Object Instantiate(Object original) => Instantiate(original, null);
      public static Object Instantiate(Object original, Transform parent) {
         if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
         if (original is GameObject g) return Cloner.Clone(g, parent, g.name + "(Clone)");
         if (original is Component c && c._go != null) {
            var copy = Cloner.Clone(c._go, parent, c._go.name + "(Clone)");
            return copy.comps[c._go.comps.IndexOf(c)];
         }
         var o = original.Copy();
         o.name = original.name + "(Clone)";
         return o;
      }
      public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original, null);
      public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);

      // Immediate in the stand-in (Unity defers it to the end of the frame).
      public static void Destroy(Object obj) {
         if (!Alive(obj)) return;
         if (obj is GameObject g) {
            var t = g.transform;
            if (t._parent != null) t._parent.kids.Remove(t); else Host.roots.Remove(g);
            t._parent = null;
            var all = new List<GameObject>();
            Collect(g, all);
            foreach (var o in all) foreach (var c in o.comps.ToArray()) Bury(c, false);
            foreach (var o in all) {
               foreach (var c in o.comps) c.destroyed = true;
               o.destroyed = true;
            }
         } else if (obj is Component c && c._go != null) {
            if (c is Transform) { Debug.LogError("Can't destroy Transform component of " + c.name); return; }
            c._go.comps.Remove(c);
            Bury(c, true);
         } else obj.destroyed = true;
      }
      public static void DestroyImmediate(Object obj) => Destroy(obj);
      static void Collect(GameObject g, List<GameObject> all) {
         all.Add(g);
         foreach (var k in g.transform.kids) Collect(k.gameObject, all);
      }
      static void Bury(Component c, bool mark) {
         // Only OnDestroy is called here; Unity also calls OnDisable first on a behaviour that is
         // enabled and active.
         if (c is MonoBehaviour mb && mb.awoken) Host.Call(mb, "OnDestroy");
         if (mark) c.destroyed = true;
      }
   }

   public sealed class GameObject : Object {
      internal readonly List<Component> comps = new List<Component>();
      internal bool inScene, active = true;

      public GameObject() : this("New Game Object") { }
      public GameObject(string name) : this(name, true) { }
      internal GameObject(string name, bool scene) {
         _name = name;
         inScene = scene;
         Attach(new Transform());
         if (scene) Host.roots.Add(this);
      }

      public Transform transform => (Transform)comps[0];
      /// <summary>
      /// Any string is accepted here, while Unity throws for a tag not defined in the project.
      /// </summary>
      public string tag { get; set; } = "Untagged";
      public bool activeSelf => active;
      public bool activeInHierarchy => active && (transform._parent == null || transform._parent.gameObject.activeInHierarchy);
      /// <summary>
      /// Deactivating only clears the flag here; Unity would also call OnDisable on the object's
      /// active behaviours.
      /// </summary>
      public void SetActive(bool value) {
         active = value;
         if (value) Host.Wake(this);
      }

      internal void Attach(Component c) {
         c._go = this;
         comps.Add(c);
      }

      // Replaces the Transform by a RectTransform (same parent, children, position).
      internal RectTransform MakeRect() {
         var old = transform;
         if (old is RectTransform r) return r;
         r = new RectTransform { _go = this, _parent = old._parent, kids = old.kids, localPosition = old.localPosition };
         if (old._parent != null) old._parent.kids[old._parent.kids.IndexOf(old)] = r;
         foreach (var k in r.kids) k._parent = r;
         comps[0] = r;
         old.destroyed = true;
         return r;
      }

      public T GetComponent<T>() {
         foreach (var c in comps) if (c is T t) return t;
         return default;
      }
      public Component GetComponent(Type type) => comps.Find(type.IsInstanceOfType);
      public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
      public T GetComponentInChildren<T>() {
         if (!activeInHierarchy) return default;
         T r = GetComponent<T>();
         if (r != null) return r;
         foreach (var k in transform.kids) {
            r = k.gameObject.GetComponentInChildren<T>();
            if (r != null) return r;
         }
         return default;
      }

      public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
      public Component AddComponent(Type componentType) {
         if (componentType == typeof(RectTransform)) return MakeRect();
         if (componentType == typeof(Transform)) return transform;
         var c = (Component)Activator.CreateInstance(componentType, true);
         Attach(c);
         // Only Awake is called here, while Unity calls OnEnable right after Awake on an enabled
         // component.
         if (c is MonoBehaviour mb && inScene && activeInHierarchy) {
            mb.awoken = true;
            Host.Call(mb, "Awake");
         }
         return c;
      }

      // As Unity: "A/B" matches B under A anywhere; "/A/B" only from a root. Active scene objects only.
      public static GameObject Find(string name) {
         var parts = name.Split('/');
         bool rooted = parts.Length > 1 && parts[0] == "";
         foreach (var g in Host.All()) {
            Transform t = g.transform;
            int i = parts.Length - 1;
            for (; i >= (rooted ? 1 : 0) && (object)t != null && t.name == parts[i]; i--) t = t._parent;
            if (i < (rooted ? 1 : 0) && (!rooted || (object)t == null)) return g;
         }
         return null;
      }
      public static GameObject FindGameObjectWithTag(string tag) => Host.All().FirstOrDefault(g => g.tag == tag);
   }

   public class Component : Object {
      internal GameObject _go;
      public GameObject gameObject => _go;
      public Transform transform => _go?.transform;
      public string tag { get => _go.tag; set => _go.tag = value; }
      public T GetComponent<T>() => _go.GetComponent<T>();
      public Component GetComponent(Type type) => _go.GetComponent(type);
      public T GetComponentInChildren<T>() => _go.GetComponentInChildren<T>();
   }

   public class Behaviour : Component {
      [SerializeField] bool m_Enabled = true;
      public bool enabled { get => m_Enabled; set => m_Enabled = value; }
      public bool isActiveAndEnabled => m_Enabled && _go != null && _go.activeInHierarchy;
   }

   public class MonoBehaviour : Behaviour {
      internal bool awoken, started;
   }

   public class Transform : Component, IEnumerable {
      internal Transform _parent;
      internal List<Transform> kids = new List<Transform>();

      public Transform parent { get => _parent; set => SetParent(value); }
      public void SetParent(Transform p) => SetParent(p, true);
      /// <summary>
      /// worldPositionStays is ignored: localPosition is kept, so the world position moves with the
      /// new parent, whereas Unity's default keeps the world position.
      /// </summary>
      public void SetParent(Transform parent, bool worldPositionStays) {
         if (ReferenceEquals(parent, _parent)) return;
         for (var a = parent; a != null; a = a._parent)
            if (ReferenceEquals(a, this)) throw new InvalidOperationException("Can't parent " + name + " under its own child");
         var go = gameObject;
         if (_parent != null) _parent.kids.Remove(this); else Host.roots.Remove(go);
         _parent = parent;
         if (parent != null) parent.kids.Add(this);
         else if (go.inScene && !go.destroyed) Host.roots.Add(go);
         Host.Wake(go);
      }

      public int childCount => kids.Count;
      public Transform GetChild(int index) => kids[index];
      public int GetSiblingIndex() => _parent != null ? _parent.kids.IndexOf(this) : Host.roots.IndexOf(gameObject);
      // Direct child by name or a '/'-separated path; inactive children are found too.
      public Transform Find(string n) {
         Transform t = this;
         foreach (var part in n.Split('/')) {
            t = t.kids.Find(k => k.name == part);
            if ((object)t == null) return null;
         }
         return t;
      }

      public Vector3 localPosition { get; set; }
      public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
      public Vector3 position {
         // Only parent positions are added, and localScale and rotation are ignored, while Unity
         // applies both.
         get => _parent != null ? _parent.position + localPosition : localPosition;
         set => localPosition = _parent != null ? value - _parent.position : value;
      }
      public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
   }

   // Anchors and pivot are taken as centred: rect is centred on the position.
   public sealed class RectTransform : Transform {
      public enum Axis { Horizontal, Vertical }
      public Vector2 sizeDelta { get; set; }
      public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
      public Vector2 anchoredPosition {
         get => localPosition;
         set => localPosition = new Vector3(value.x, value.y, localPosition.z);
      }
      public Vector2 offsetMin { get => anchoredPosition - sizeDelta * 0.5f; set => SetOffsets(value, offsetMax); }
      public Vector2 offsetMax { get => anchoredPosition + sizeDelta * 0.5f; set => SetOffsets(offsetMin, value); }
      void SetOffsets(Vector2 min, Vector2 max) {
         sizeDelta = max - min;
         anchoredPosition = (min + max) * 0.5f;
      }
      public void SetSizeWithCurrentAnchors(Axis axis, float size) {
         sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
      }
   }

   // Deep copy of a GameObject hierarchy for Instantiate.
#pragma warning disable SYSLIB0050
   static class Cloner {
      internal static GameObject Clone(GameObject src, Transform parent, string name) {
         var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
         var copy = Shape(src, map);
         copy._name = name;
         foreach (var kv in map)
            if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0);
         bool scene = parent == null || parent.gameObject.inScene;
         foreach (var o in map.Values) if (o is GameObject g) g.inScene = scene;
         if (parent != null) copy.transform.SetParent(parent);
         else if (scene) Host.roots.Add(copy);
         Host.Wake(copy);
         return copy;
      }

      static GameObject Shape(GameObject s, Dictionary<object, object> map) {
         var d = new GameObject(s._name, false) { tag = s.tag, active = s.active };
         var st = s.transform;
         var dt = st is RectTransform ? d.MakeRect() : d.transform;
         dt.localPosition = st.localPosition;
         if (st is RectTransform r) ((RectTransform)dt).sizeDelta = r.sizeDelta;
         map[s] = d;
         map[st] = dt;
         for (int i = 1; i < s.comps.Count; i++) {
            var c = s.comps[i];
            var n = (Component)Activator.CreateInstance(c.GetType(), true);
            d.Attach(n);
            map[c] = n;
         }
         foreach (var k in st.kids) {
            var kt = Shape(k.gameObject, map).transform;
            kt._parent = dt;
            dt.kids.Add(kt);
         }
         return d;
      }

      // Public fields and [SerializeField] fields, as Unity serializes them.
      static void CopyFields(object s, object d, Dictionary<object, object> map, int depth) {
         for (var t = s.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
               if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                  f.SetValue(d, Value(f.GetValue(s), f.GetValue(d), map, depth));
      }

      static object Value(object v, object fresh, Dictionary<object, object> map, int depth) {
         if (v == null || v is string || v.GetType().IsValueType) return v;
         if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
         // A UnityEvent field gets a new empty event here, while Unity's copy keeps the event's
         // persistent listeners.
         if (v is UnityEventBase) return Activator.CreateInstance(v.GetType(), true);
         if (v is Delegate || depth > 7) return fresh;
         var t = v.GetType();
         if (v is Array a) {
            var r = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) r.SetValue(Value(a.GetValue(i), null, map, depth + 1), i);
            return r;
         }
         if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
            var r = (IList)Activator.CreateInstance(t);
            foreach (var x in (IList)v) r.Add(Value(x, null, map, depth + 1));
            return r;
         }
         // Other classes: copied by value when [Serializable] (as Unity), else left as the new component made them.
         if ((t.Attributes & TypeAttributes.Serializable) == 0 || t.Assembly == typeof(object).Assembly) return fresh;
         var c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
         CopyFields(v, c, map, depth + 1);
         return c;
      }
   }
#pragma warning restore SYSLIB0050
}
