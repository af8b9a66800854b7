using System.Collections.Generic;

namespace Game.AI.Actions
{
    // A peep's running task: its actions, and the actions to run when one of them fails
    public class GameScript : MideTra.AI.Script
    {
        public string task;
        public ActionContext context;
        public List<GameAction> failureActions = new List<GameAction>();
        public bool failed { get; private set; }

        public GameScript(string task, ActionContext context, IEnumerable<GameAction> actions) : base(actions)
        {
            this.task = task;
            this.context = context;
            foreach (var action in this.actions)
            {
                ((GameAction)action).context = context;
            }
        }

        public override void InterruptWithActions(List<MideTra.AI.Action> actions)
        {
            foreach (var action in actions)
            {
                ((GameAction)action).context = context;
            }
            base.InterruptWithActions(actions);
        }

        protected override void Finish(bool success)
        {
            if (!success && !failed)
            {
                failed = true;
                if (failureActions.Count > 0)
                {
                    foreach (var action in failureActions)
                    {
                        action.context = context;
                    }
                    Replace(failureActions);
                    return;
                }
            }
            base.Finish(success);
        }
    }
}
