/*
 * An instant action that passes this agent to the event space system's performer notification
 * handler and then ends successfully.
 */
namespace Game.AI.Actions
{
    public class ActionEventspaceNotify : GameAction
    {
        #region  Init

        public ActionEventspaceNotify()
        {
        }

        #endregion

        #region Begin actions

        public override GameAction Clone()
        {
            return new ActionEventspaceNotify();
        }

        internal override void OnStarted()
        {
            base.OnStarted();
            Game.ctx.sim.eventspaces.OnNotifiedByPerformer(agent);
            Stop(true);
        }
        #endregion
    }
}
