/*
 * An instant script action that shows or hides the agent under the navigation visibility
 * constraint. It finishes successfully in the same start call.
 */
namespace Game.AI.Actions
{
    public class ActionChangeVisibility : GameAction
    {
        public bool visible = true;

        public ActionChangeVisibility()
        {
        }

        public ActionChangeVisibility(bool visible)
        {
            this.visible = visible;
        }

        public override GameAction Clone()
        {
            return new ActionChangeVisibility { visible = visible };
        }

        internal override void OnStarted()
        {
            base.OnStarted();
            // Agents with a peep component toggle the peep and its cart together; agents without
            // one fall back to the sprite component's visibility.
            if (context.agent.components.peep != null) {
                context.agent.components.peep.SetPeepAndCartVisibility(global::Game.Components.VisibilityConstraint.Navigation, visible);
            } else {
                context.agent.components.sprite.SetVisibility(global::Game.Components.VisibilityConstraint.Navigation, visible);
            }
            Stop(true);
        }
    }
}
