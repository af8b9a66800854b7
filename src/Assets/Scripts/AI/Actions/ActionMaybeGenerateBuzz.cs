/*
 * Asks the context target's tokens component to maybe generate buzz from this agent, using the
 * happy flag, and always ends successfully.
 */
namespace Game.AI.Actions
{
    public class ActionMaybeGenerateBuzz : GameAction
    {
        public bool happy;

        public ActionMaybeGenerateBuzz()
        {
        }

        public override GameAction Clone()
        {
            return new ActionMaybeGenerateBuzz { happy = this.happy };
        }

        internal override void OnStarted()
        {
            base.OnStarted();
            var target = Game.ctx.entityman.Find(context.targetid);
            // A missing target, or a target without tokens, is skipped rather than failing the
            // action.
            if (target != null && target.components.tokens != null) {
                target.components.tokens.MaybeGenerateBuzz(context.agent, this.happy);
            }
            Stop(true);
        }
    }
}
