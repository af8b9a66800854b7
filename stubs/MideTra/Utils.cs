// Replacement for the maker's MideTra utility library (not their code): only the members the game calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;

namespace MideTra.Util {

public class Listeners<T> {
   private readonly List<Action<T>> _list = new List<Action<T>>();
   public void Add(Action<T> fn) { _list.Add(fn); }
   public void Remove(Action<T> fn) { _list.Remove(fn); }
   public void Invoke(T arg) {
      foreach (var fn in _list.ToArray()) { fn(arg); }
   }
}

public class Listeners<T1, T2> {
   private readonly List<Action<T1, T2>> _list = new List<Action<T1, T2>>();
   public void Add(Action<T1, T2> fn) { _list.Add(fn); }
   public void Remove(Action<T1, T2> fn) { _list.Remove(fn); }
   public void Invoke(T1 a, T2 b) {
      foreach (var fn in _list.ToArray()) { fn(a, b); }
   }
}

}

namespace MideTra.Utils {

public interface IObjectPoolElement {
   void Reset();
}

public class ObjectPool<T> where T : IObjectPoolElement, new() {
   private Stack<T> _free;
   public void Initialize() { _free = new Stack<T>(); }
   public void Release() { _free = null; }
   public T Allocate() { return _free != null && _free.Count > 0 ? _free.Pop() : new T(); }
   public void Free(T element) {
      element.Reset();
      _free?.Push(element);
   }
}

public static class ListUtil {
   public static List<T> MakeFilled<T>(int count, T value) {
      var list = new List<T>(count);
      for (int i = 0; i < count; i++) { list.Add(value); }
      return list;
   }
}

public class StringBuilderPool {
   public static StringBuilderPool Instance { get; } = new StringBuilderPool();
   private readonly Stack<StringBuilder> _free = new Stack<StringBuilder>();
   public StringBuilder Allocate() { return _free.Count > 0 ? _free.Pop() : new StringBuilder(); }
   public string ProduceValueAndFree(StringBuilder sb) {
      _free.Push(sb);
      return sb.ToStringAndReset();
   }
}

public static class StringBuilderExtensions {
   public static string ToStringAndReset(this StringBuilder sb) {
      string s = sb.ToString();
      sb.Clear();
      return s;
   }
}

public enum ResourceType { JSONFile }

public static class ResourceUtil {
   // loads a resource file and deserializes it; null when missing
   public static T LoadParseAndDeserialize<T>(string resourcePath, ResourceType type) {
      var asset = UnityEngine.Resources.Load(resourcePath) as UnityEngine.TextAsset;
      return asset == null ? default(T) : JsonConvert.DeserializeObject<T>(asset.text);
   }
}

}

namespace MideTra.Serializer {

public static class TypeUtils {
   // fields and properties of target whose declared type is exactly the given type
   public static List<MemberInfo> GetMembersByType(Type type, object target) {
      var result = new List<MemberInfo>();
      foreach (var m in target.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
         if ((m as FieldInfo)?.FieldType == type || (m as PropertyInfo)?.PropertyType == type) {
            result.Add(m);
         }
      }
      return result;
   }

   public static object GetValue(MemberInfo member, object target) {
      return member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);
   }
}

}
