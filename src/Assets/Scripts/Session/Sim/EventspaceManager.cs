using Game.Session.Entities;

namespace Game.Session.Sim {

public class EventspaceManager {
   // the show of the event space the performer stands in starts
   public void OnNotifiedByPerformer(Entity performer) {
      Game.ctx.board.grid.FindEntityOrNull(performer.data.placement.gridpos)?.components.eventspace?.StartShow();
   }
}

}
