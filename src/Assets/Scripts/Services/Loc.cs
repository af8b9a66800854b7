/*
 * Load reads the strings into a table from key to JSON token; every Get goes through Lookup, which
 * picks a plural form by count, then a variant by random number, and returns the text. Fill then
 * replaces placeholders from name and value pairs. Money and TimeSpanMinutes format numbers with
 * the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MideTra.Math;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Game.Services {

// Localized strings from Resources/Strings.json. A key holds a text, a list of variants,
// or plural forms {"one": ..., "other": ...}; "{name}" in a text is replaced by the named argument.
public static class Loc {
   private static Dictionary<string, JToken> _strings = new Dictionary<string, JToken>();

   public static void Load() {
      _strings = new Dictionary<string, JToken>();
      var asset = Resources.Load("Strings") as TextAsset;
      if (asset != null) {
         foreach (var prop in JObject.Parse(asset.text).Properties()) {
            _strings[prop.Name] = prop.Value;
         }
      }
   }

   public static string Get(string key) => Lookup(key, null, 1);

   public static string Get(string key, IRandom rng) => Lookup(key, rng, 1);

   public static string Get(string key, params object[] namesAndValues) => Fill(Lookup(key, null, 1), namesAndValues);

   public static string GetPluralized(string key, int count, params object[] namesAndValues) => Fill(Lookup(key, null, count), namesAndValues);

   public static string Money(global::Game.Session.Sim.Money amount) {
      // Formats the absolute value with thousands separators and puts the sign before the dollar
      // sign: -1234 becomes -$1,234.
      string s = "$" + Math.Abs(amount.amount).ToString("N0", CultureInfo.InvariantCulture);
      return amount.amount < 0 ? "-" + s : s;
   }

   public static string TimeSpanMinutes(float simseconds) {
      // Rounds up to whole minutes; if the division gives 61.2, that becomes 62 and the hours form
      // is used with h=1 and m=2.
      int minutes = (int)Math.Ceiling(simseconds / global::Game.Session.Sim.GameClock.SIM_SECONDS_PER_CALENDAR_MINUTE);
      return minutes >= 60 ? Get("time.hours.minutes", "h", minutes / 60, "m", minutes % 60) : GetPluralized("time.minutes", minutes, "m", minutes);
   }

   public static string PeepThought(global::Game.PeepThought thought, IRandom rng) {
      return Get("peep.thought." + thought.ToString().ToLowerInvariant(), rng);
   }

   private static string Lookup(string key, IRandom rng, int count) {
      JToken token;
      if (key == null || !_strings.TryGetValue(key, out token)) {
         Logger.Warning("Missing string: " + key);
         // A missing key gives back the key itself, and a null key an empty string.
         return key ?? string.Empty;
      }
      if (token is JObject forms) {
         // Only a count of exactly 1 uses "one"; 0 or 2 take "other", as does 1 when "one" is
         // absent.
         token = (count == 1 ? forms["one"] : null) ?? forms["other"];
      }
      if (token is JArray variants) {
         // Without rng the first variant is used; Min clamps the index so it never passes the last
         // variant.
         int i = rng == null ? 0 : (int)rng.Generate(0f, variants.Count);
         token = variants[Math.Min(i, variants.Count - 1)];
      }
      return (string)token;
   }

   private static string Fill(string text, object[] namesAndValues) {
      // Arguments come as name, value, name, value; an odd trailing name is ignored.
      for (int i = 0; i + 1 < namesAndValues.Length; i += 2) {
         text = text.Replace("{" + namesAndValues[i] + "}", Convert.ToString(namesAndValues[i + 1], CultureInfo.InvariantCulture));
      }
      return text;
   }
}

}
