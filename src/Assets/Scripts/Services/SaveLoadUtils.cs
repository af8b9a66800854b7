using System;
using System.Collections;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace Game.Services {

// Takes part in a save: before saving, and after loading
public interface ISaveLoadObserver {
   void OnBeforeSave();
   void OnAfterLoad();
}

// Saves itself into a table, and loads itself back
public interface ISaveLoadProvider {
   Hashtable Save();
   void Load(Hashtable data);
}

// Save and load of the members of an object, by member name
public static class SaveLoadUtils {
   // calls fn with each public field of target whose value is a T
   public static void ForEachOfType<T>(object target, Action<MemberInfo, T> fn) {
      foreach (var field in target.GetType().GetFields()) {
         if (field.GetValue(target) is T value) {
            fn(field, value);
         }
      }
   }

   public static void LoadMembersByName(object target, Hashtable data) {
      ForEachOfType<ISaveLoadProvider>(target, (member, provider) => {
         var table = Get<Hashtable>(data, member.Name);
         if (table != null) {
            provider.Load(table);
         }
      });
   }

   public static Hashtable SaveMembersByName(object target) {
      var data = new Hashtable();
      ForEachOfType<ISaveLoadProvider>(target, (member, provider) => data[member.Name] = provider.Save());
      return data;
   }

   // a saved value, also when it comes back from a file as JSON
   public static T Get<T>(Hashtable data, string key) where T : class {
      var value = data[key];
      return value as T ?? (value as JToken)?.ToObject<T>();
   }
}

}
