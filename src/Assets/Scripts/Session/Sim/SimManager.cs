using System;
using System.Collections.Generic;
using Game.Session.Board;

namespace Game.Session.Sim {

// The simulation: the player, the peeps and the building's services
public class SimManager : BaseManager {
   public PlayerManager player;
   public PeepManager peeps;
   public HotelManager hotel;
   public SupportManager support;
   public EventspaceManager eventspaces;
   public MoveInsManager moveins;

   public override List<Type> GetManagerDependencies() {
      return new List<Type>() { typeof(GameClock), typeof(BoardManager) };
   }

   public override void Initialize(SessionContext ctx) {
      base.Initialize(ctx);
      player = new PlayerManager();
      peeps = new PeepManager();
      hotel = new HotelManager();
      support = new SupportManager();
      eventspaces = new EventspaceManager();
      moveins = new MoveInsManager();
   }

   public override void Update() {
      base.Update();
      peeps.Update();
      moveins.Update();
   }
}

}
