using System;
using Game.Session.Entities;

namespace Game.Session.Sim {

public class SupportTask {
   public SupportTaskType type;
   public int targetid;
}

public class SupportManager {
   // the id of the asset of the nearest open task, now claimed by the agent; 0 when none
   public int ClaimTask(Entity agent) {
      throw new NotImplementedException();
   }

   public bool HasAssignedTask(int agentid) {
      throw new NotImplementedException();
   }

   public SupportTask GetAssignedTaskUnsafe(int agentid) {
      throw new NotImplementedException();
   }

   public void FinishClaimedTask(Entity agent, bool success, bool isassetgone) {
      throw new NotImplementedException();
   }
}

}
