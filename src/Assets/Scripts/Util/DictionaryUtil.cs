/*
 * Dictionary lookups that give null on a missing key, or the type's default (0 for an int) along
 * with a logged warning naming the key, plus a call that hands an action to the service sequencer
 * for the next frame.
 */
using System.Collections.Generic;

namespace Game.Util {

public static class DictionaryUtil {
   public static V FindOrNull<K, V>(Dictionary<K, V> dict, K key) where V : class {
      V value;
      return dict.TryGetValue(key, out value) ? value : null;
   }

   public static V FindOrWarn<K, V>(Dictionary<K, V> dict, K key, string warning) {
      V value;
      if (!dict.TryGetValue(key, out value)) {
         Logger.Warning(warning + ": " + key);
      }
      return value;
   }
}

public static class TimerUtil {
   public static void RunNextFrame(System.Action action) {
      Game.serv.sequencer.CallNextFrame(action);
   }
}

}
