/*
 * An instant action: on start it plays the sprite animation named by its PeepAnim value and
 * succeeds in the same step.
 */
using Game.Session.Entities.Config;

namespace Game.AI.Actions
{
    public class ActionSetAnimation : GameAction
    {
        public PeepAnim name;

        public override GameAction Clone()
        {
            return new ActionSetAnimation { name = name };
        }

        internal override void OnStarted()
        {
            base.OnStarted();
            agent.components.sprite.Play(name.ToString());
            Stop(true);
        }
    }
}
