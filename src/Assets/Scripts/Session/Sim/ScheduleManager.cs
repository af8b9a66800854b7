using System;
using System.Collections.Generic;

namespace Game.Session.Sim {

// Starts the peeps' tasks at the hours their templates list
public class ScheduleManager : BaseManager {
   public bool debug;

   public override List<Type> GetManagerDependencies() {
      return new List<Type>() { typeof(GameClock), typeof(SimManager) };
   }
}

}
