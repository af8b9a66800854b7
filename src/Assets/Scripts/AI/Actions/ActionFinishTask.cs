/*
 * Closes out the support task assigned to the agent and reports success or failure to the support
 * system. On failure it also checks whether the task's target entity still lies inside any
 * navigable range. This lets the support system tell an asset that has become unreachable apart
 * from an ordinary failure.
 */
using MideTra.AI;
using MideTra.Util;

namespace Game.AI.Actions
{
    public class ActionFinishTask : GameAction
    {
        public bool success;

        public ActionFinishTask()
        {
        }

        public override GameAction Clone()
        {
            return new ActionFinishTask { success = success };
        }

        internal override void OnStarted()
        {
            base.OnStarted();
            // With no assigned task there is nothing to finish, so the action fails without
            // calling FinishClaimedTask.
            if (Game.ctx.sim.support.HasAssignedTask(context.agent.id) == false) {
                Logger.Log("Can't finish missing task for " + context.agent.GetUniqueName());
                Stop(false);
                return;
            }

            // Stays false on success, and also on failure when the target entity no longer exists.
            bool isassetgone = false;
            if (success == false) {
                var support = Game.ctx.sim.support.GetAssignedTaskUnsafe(context.agent.id);
                var asset = Game.ctx.entityman.Find(support.targetid);
                if (asset != null) {
                    var range = Game.ctx.board.nav.ranges.FindRangeThatContains(Session.Board.RangeType.Nav, asset.data.placement.gridpos);
                    isassetgone = range == null;
                }
            }

            Game.ctx.sim.support.FinishClaimedTask(context.agent, success, isassetgone);
            Stop(true);
        }
    }
}
