/*
 * Owns the managers of one play session and runs their lifecycle. Initialize creates every manager
 * and initializes the BaseManagers in dependency order. Then StartNew fills the world from the
 * scenario, or Restore fills it from a save; both set Initialized and send a start event. Update
 * ticks the managers, the queued events, the HUD flyouts and the debug drawing each frame.
 * CreateSaveFile snapshots the state, and Release tears the managers down in reverse order.
 */
using System;
using System.Collections.Generic;
using Game.Services;
using Game.Services.Filesystem;
using Game.Session.Assets;
using Game.Session.Board;
using Game.Session.Entities;
using Game.Session.Sim;
using Game.Systems.Events;
using Game.UI.Popups;
using Game.UI.Session;
using Game.UI.Session.Quests;

namespace Game.Session {

// One game session: the managers of a building being played
public class SessionContext {
   public ScenarioDefinition scenario;
   public GameEvents events;
   public GameClock clock;
   public MaterialManager materials;
   public EntityManager entityman;
   public BoardManager board;
   public SfxManager sfx;
   public SimManager sim;
   public ScheduleManager schedule;
   public HudManager hud;
   public QuestManager quest;

   public bool Initialized { get; private set; }

   // in dependency order
   private List<BaseManager> Managers => new List<BaseManager>() { clock, materials, entityman, board, sfx, sim, schedule };

   public SessionContext(ScenarioDefinition scenario) {
      this.scenario = scenario;
   }

   public void Initialize() {
      events = new GameEvents();
      clock = new GameClock();
      materials = new MaterialManager();
      entityman = new EntityManager();
      board = new BoardManager();
      sfx = new SfxManager();
      sim = new SimManager();
      schedule = new ScheduleManager();
      // Each manager in the list comes after the ones it depends on, e.g. ScheduleManager after
      // GameClock and SimManager.
      foreach (var manager in Managers) {
         manager.Initialize(this);
      }
      hud = new HudManager();
      quest = new QuestManager();
      // The global settings' clock speed replaces the clock's default of 1.
      clock.speed = Game.serv.globals.settings.clock.speed;
   }

   // a new game on the scenario: its cash, hour and building
   public void StartNew() {
      var intro = scenario.intro;
      if (intro != null) {
         Game.serv.dialogs.AddPopup(new ScenarioIntroPopup(intro.lockey, intro.quest, intro.person));
      }
      // Turns the scenario hour into sim seconds, e.g. hour 8 gives 8 * 60 * 1 = 480, which is day
      // 0 at 8 o'clock.
      clock.elapsedSimSeconds = scenario.hour * 60 * GameClock.SIM_SECONDS_PER_CALENDAR_MINUTE;
      sim.player.SetCash(new Money { amount = scenario.cash });
      foreach (var se in scenario.entities) {
         board.CreateEntity(se.template, new GridPos(se.x, se.y), true);
      }
      // Runs only after every scenario entity has been created.
      foreach (var entity in entityman.entities) {
         entity.components.workplace?.HireWorkers();
      }
      // This is set before the event goes out, so listeners already see the session as
      // initialized.
      Initialized = true;
      events.SendImmediate(GameEventType.GameStartedWithoutLoading);
   }

   // the saved game: cash, clock, the entities with their data, the board
   public void Restore(SaveFile file) {
      clock.elapsedSimSeconds = file.clock;
      sim.player.tokens = file.tokens;
      sim.player.SetCash(file.cash);
      foreach (var saved in file.entities) {
         var entity = entityman.Restore(entityman.FindTemplate(saved.template), saved.data);
         // The saved inserted flag is reset before the entity is moved to its saved world
         // position.
         saved.data.placement.inserted = false;
         entity.components.placement.MoveWorld(saved.data.placement.worldpos);
         entity.enabled = saved.data.ident.enabled;
      }
      // The board is loaded only after every saved entity exists again, and then OnAfterLoad runs.
      board.Load(file.board);
      board.OnAfterLoad();
      Initialized = true;
      events.SendImmediate(GameEventType.GameStartedFinishedLoading);
   }

   public void Update() {
      foreach (var manager in Managers) {
         manager.Update();
      }
      events.Update();
      hud.flyouts.Update(clock.deltaTimeSim);
      board.DrawDebug();
   }

   public void Release() {
      // The dialogs are hidden and the board is cleared while all managers are still alive.
      sim.moveins.HideDialogs();
      board.ClearGameBoardOnShutdown();
      var managers = Managers;
      // Reversing the list releases dependents before the managers they depend on.
      managers.Reverse();
      foreach (var manager in managers) {
         manager.Release();
      }
      Initialized = false;
   }

   public SaveFile CreateSaveFile(string saveid) {
      // OnBeforeSave runs before board.Save is taken into the file.
      board.OnBeforeSave();
      var file = new SaveFile {
         id = saveid, scenario = scenario, clock = clock.elapsedSimSeconds,
         cash = sim.player.cash, tokens = sim.player.tokens, board = board.Save(),
      };
      foreach (var entity in entityman.entities) {
         file.entities.Add(new SavedEntity { template = entity.config.template, data = entity.data });
      }
      return file;
   }
}

}
