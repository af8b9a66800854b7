/*
 * Forwards each log level to Unity's Debug log; Debug and Log both go to the plain Debug.Log.
 */
namespace Game {

public static class Logger {
   public static void Debug(string msg) { UnityEngine.Debug.Log(msg); }
   public static void Log(string msg) { UnityEngine.Debug.Log(msg); }
   public static void Warning(string msg) { UnityEngine.Debug.LogWarning(msg); }
   public static void Error(string msg) { UnityEngine.Debug.LogError(msg); }
}

}
