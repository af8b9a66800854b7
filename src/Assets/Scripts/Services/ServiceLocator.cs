/*
 * Holds the services that outlive sessions. Initialize creates them in one pass, loading
 * Settings.json and the localized strings on the way, and Update each frame runs queued next-frame
 * actions before keyboard handling.
 */
using Game.Services.Input;
using Game.Services.Settings;
using MideTra.Utils;

namespace Game.Services {

public class Globals {
   public GlobalSettings settings;
}

// The services that outlive a game session
public class ServiceLocator {
   public Globals globals;
   public LocService loc;
   public IapService iap;
   public CameraService camera;
   public DialogService dialogs;
   public SaveLoadService saveload;
   public ScreenService screens;
   public KeyboardService keyboard;
   public TutorialService tutorial;
   public Sequencer sequencer;

   public void Initialize() {
      globals = new Globals { settings = ResourceUtil.LoadParseAndDeserialize<GlobalSettings>("Settings", ResourceType.JSONFile) };
      loc = new LocService();
      Loc.Load();
      iap = new IapService();
      camera = new CameraService();
      dialogs = new DialogService();
      saveload = new SaveLoadService();
      screens = new ScreenService();
      keyboard = new KeyboardService();
      tutorial = new TutorialService();
      sequencer = new Sequencer();
   }

   public void Update() {
      sequencer.Update();
      keyboard.Update();
   }
}

}
