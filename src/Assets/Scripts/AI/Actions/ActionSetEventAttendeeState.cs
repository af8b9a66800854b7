/*
 * An instant action that writes its attending value into the agent's peep event state and ends
 * successfully. attending defaults to false, so an unconfigured instance clears the flag.
 */
using Game.Session.Entities;

namespace Game.AI.Actions
{
    public class ActionSetEventAttendeeState : GameAction
    {
        public bool attending;

        public ActionSetEventAttendeeState()
        {
        }

        public override GameAction Clone()
        {
            return new ActionSetEventAttendeeState { attending = attending };
        }

        internal override void OnStarted()
        {
            base.OnStarted();
            agent.data.peep.eventstate.atevent = attending;
            Stop(true);
        }
    }
}
