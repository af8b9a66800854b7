/*
 * Settings read from Settings.json; every section has a default instance, so a section absent from
 * the file keeps its defaults instead of being null.
 */
using System.Collections.Generic;
using Game.Session.Entities.Config;

namespace Game.Services.Settings {

public class CheatSettings {
   public bool forcehappy;
}

public class EconomySettings {
   public RelocationConfig relocation = new RelocationConfig();
}

public class ScheduleSettings {
   public bool debug;
}

public class ClockSettings {
   public float speed = 1;
}

public class QuestDefinition {
   public string id;
   public string title;
   public string text;
}

public class QuestSettings {
   public List<QuestDefinition> items = new List<QuestDefinition>();

   /// <summary>
   /// The first quest with that id, or null when none matches.
   /// </summary>
   public QuestDefinition FindItem(string id) => items.Find(q => q.id == id);
}

// Resources/Settings.json
public class GlobalSettings {
   public CheatSettings cheats = new CheatSettings();
   public EconomySettings economy = new EconomySettings();
   public ClockSettings clock = new ClockSettings();
   public QuestSettings quests = new QuestSettings();
   public ScheduleSettings schedule = new ScheduleSettings();
   public List<Session.Sim.MoveInsDefinition> moveins = new List<Session.Sim.MoveInsDefinition>();
}

}
