/*
 * An action that kills the agent and removes it from the peep simulation as soon as it starts.
 */
namespace Game.AI.Actions
{
    public class ActionDie : GameAction
    {
        #region  Init

        public ActionDie()
        { }

        #endregion

        #region Begin actions

        public override GameAction Clone()
        {
            return new ActionDie();
        }

        internal override void OnStarted()
        {
            base.OnStarted();
            // No Stop call follows the kill and removal.
            Game.ctx.sim.peeps.KillAndRemovePeep(agent.id);
        }
        #endregion
    }
}
