using System;

namespace Game.AI.Actions
{
    public class ActionPause : GameAction
    {
        private readonly float _seconds;

        public ActionPause(float seconds)
        {
            _seconds = seconds;
        }

        public override GameAction Clone()
        {
            return new ActionPause(_seconds);
        }

        internal override void OnUpdate()
        {
            base.OnUpdate();
            throw new NotImplementedException();
        }
    }
}
