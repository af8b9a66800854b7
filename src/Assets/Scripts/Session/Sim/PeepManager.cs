using System;

namespace Game.Session.Sim {

// Runs each peep's script
public class PeepManager {
   public void Update() {
   }

   public void KillAndRemovePeep(int id) {
      throw new NotImplementedException();
   }
}

}
