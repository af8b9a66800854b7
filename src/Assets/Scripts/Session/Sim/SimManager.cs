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
   private int _day = -1;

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
      RotateServiceLogs();
      peeps.Update();
      moveins.Update();
   }

   // on each new day the services' daily revenues move on by one; a session starts from its clock's day
   private void RotateServiceLogs() {
      int day = ctx.clock.day;
      if (_day >= 0 && day != _day) {
         foreach (var entity in ctx.entityman.entities) {
            entity.data.service?.LogRotate();
         }
      }
      _day = day;
   }
}

}
