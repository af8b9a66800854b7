using System;
using System.Collections;
using System.Reflection;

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

public static class SaveLoadUtils {
   public static void ForEachOfType<T>(object target, Action<MemberInfo, T> fn) {
      throw new NotImplementedException();
   }

   public static void LoadMembersByName(object target, Hashtable data) {
      throw new NotImplementedException();
   }

   public static Hashtable SaveMembersByName(object target) {
      throw new NotImplementedException();
   }
}

}
