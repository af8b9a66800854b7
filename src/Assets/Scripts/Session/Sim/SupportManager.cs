using System.Collections.Generic;
using System.Linq;
using Game.Session.Entities;

namespace Game.Session.Sim {

public class SupportTask {
   public SupportTaskType type;
   public int targetid;
   public int claimedby;
}

// Support tasks (a dirty room to clean), open until a support peep claims and finishes them
public class SupportManager {
   public readonly List<SupportTask> tasks = new List<SupportTask>();

   public void OpenTask(SupportTaskType type, int targetid) {
      if (!tasks.Any(t => t.type == type && t.targetid == targetid)) {
         tasks.Add(new SupportTask { type = type, targetid = targetid });
      }
   }

   // the id of the asset of the nearest open task, now claimed by the agent; 0 when none
   public int ClaimTask(Entity agent) {
      var from = agent.data.placement.gridpos;
      var task = tasks.Where(t => t.claimedby == 0 && Game.ctx.entityman.Find(t.targetid) != null)
         .OrderBy(t => Game.ctx.entityman.Find(t.targetid).data.placement.gridpos.DistanceTo(from))
         .FirstOrDefault();
      if (task == null) {
         return 0;
      }
      task.claimedby = agent.id;
      return task.targetid;
   }

   public bool HasAssignedTask(int agentid) => tasks.Any(t => t.claimedby == agentid);

   public SupportTask GetAssignedTaskUnsafe(int agentid) => tasks.First(t => t.claimedby == agentid);

   // success completes the task; a failed one opens again, unless its asset is gone
   public void FinishClaimedTask(Entity agent, bool success, bool isassetgone) {
      var task = GetAssignedTaskUnsafe(agent.id);
      if (success || isassetgone) {
         tasks.Remove(task);
      } else {
         task.claimedby = 0;
      }
      if (success) {
         Game.ctx.entityman.Find(task.targetid)?.components.hotelroom?.SetDirty(false);
      }
   }
}

}
