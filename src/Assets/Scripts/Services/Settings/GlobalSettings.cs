using Game.Session.Entities.Config;

namespace Game.Services.Settings {

public class CheatSettings {
   public bool forcehappy;
}

public class EconomySettings {
   public RelocationConfig relocation = new RelocationConfig();
}

public class ClockSettings {
   public float speed = 1;
}

// Resources/Settings.json
public class GlobalSettings {
   public CheatSettings cheats = new CheatSettings();
   public EconomySettings economy = new EconomySettings();
   public ClockSettings clock = new ClockSettings();
}

}
