/*
 * Each update runs the script of every entity that has a peep component and is not destroyed. It
 * can also destroy a peep by id, if one exists.
 */
using System.Collections.Generic;
using Game.Session.Entities;

namespace Game.Session.Sim {

// Runs each peep's script
public class PeepManager {
   public void Update() {
      // Iterating a copy lets scripts create or destroy entities mid-pass. The destroyed check
      // skips entities removed earlier in the same pass.
      foreach (var entity in new List<Entity>(Game.ctx.entityman.entities)) {
         if (!entity.destroyed) {
            entity.components.peep?.UpdateScript();
         }
      }
   }

   public void KillAndRemovePeep(int id) {
      var peep = Game.ctx.entityman.Find(id);
      if (peep != null) {
         Game.ctx.board.DestroyEntity(peep, false, "peep-removed");
      }
   }
}

}
