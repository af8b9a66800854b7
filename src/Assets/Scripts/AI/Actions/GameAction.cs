using Game.Session.Board;
using Game.Session.Entities;

namespace Game.AI.Actions
{
    // Who runs an action, and what it is aimed at
    public class ActionContext
    {
        public Entity agent;
        public int targetid;
        public GridPosF? targetpos;
    }

    // An action of a peep's script
    public abstract class GameAction : MideTra.AI.Action
    {
        public ActionContext context => ((GameScript)Script).context;
        public Entity agent => context.agent;

        public abstract GameAction Clone();

        protected override void Started()
        {
            OnStarted();
        }

        protected override void Updated()
        {
            OnUpdate();
        }

        internal virtual void OnStarted()
        {
        }

        internal virtual void OnUpdate()
        {
        }
    }
}
