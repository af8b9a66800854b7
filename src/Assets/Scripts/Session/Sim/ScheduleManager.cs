/*
 * Each update compares the hour of day with the hour at the previous update. For every idle peep
 * whose template has a schedule, it starts the tasks whose hour fell in between. It depends on the
 * clock and the sim, which are initialized earlier.
 */
using System;
using System.Collections.Generic;
using Game.AI.Actions.Behaviors;

namespace Game.Session.Sim {

// Starts the peeps' tasks at the hours their templates list, when they are idle
public class ScheduleManager : BaseManager {
   public bool debug;
   public TaskLibrary tasks;
   private float _lastHour;

   public override List<Type> GetManagerDependencies() {
      return new List<Type>() { typeof(GameClock), typeof(SimManager) };
   }

   public override void Initialize(SessionContext ctx) {
      base.Initialize(ctx);
      debug = Game.serv.globals.settings.schedule.debug;
      tasks = new TaskLibrary();
      // Starting from the current hour keeps entries at or before the start hour from firing on
      // the first update.
      _lastHour = ctx.clock.hourOfDay;
   }

   public override void Update() {
      base.Update();
      float hour = ctx.clock.hourOfDay;
      foreach (var peep in new List<Entities.Entity>(ctx.entityman.entities)) {
         var schedule = peep.config.peep?.schedule;
         if (schedule == null || !peep.components.peep.IsIdle) {
            continue;
         }
         foreach (var entry in schedule) {
            // Idleness is checked again, since starting one task usually leaves the peep busy, so
            // only the first passed entry then starts.
            if (Passed(entry.hour, hour) && peep.components.peep.IsIdle) {
               peep.components.peep.StartTask(entry.task);
            }
         }
      }
      _lastHour = hour;
   }

   // whether the clock went past the hour since the last update
   private bool Passed(float at, float hour) {
      // Passes when the hour is inside (last, hour]. Normally 8.9 to 9.1 passes an entry at 9.
      // Across midnight, 23.5 to 0.2 passes entries at 23.8 and at 0.
      return _lastHour <= hour ? (at > _lastHour && at <= hour) : (at > _lastHour || at <= hour);
   }
}

}
