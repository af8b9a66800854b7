using System;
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
            throw new NotImplementedException();
        }
    }
}
