using System;
using Game.Session.Entities;

namespace Game.Session.Sim {

public class EventspaceManager {
   public void OnNotifiedByPerformer(Entity performer) {
      throw new NotImplementedException();
   }
}

}
