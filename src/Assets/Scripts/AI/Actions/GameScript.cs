/*
 * A peep's script that falls back once. On its first failure it swaps in the failure actions
 * instead of finishing. Any later result, including a failure of those actions, finishes it
 * normally.
 */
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
        }

        protected override void Finish(bool success)
        {
            if (!success && !failed)
            {
                failed = true;
                // With no failure actions, the failure finishes the script at once, and failed
                // stays true.
                if (failureActions.Count > 0)
                {
                    Replace(failureActions);
                    return;
                }
            }
            base.Finish(success);
        }
    }
}
