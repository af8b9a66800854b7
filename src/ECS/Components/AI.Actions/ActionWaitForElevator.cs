using System;

namespace Game.AI.Actions
{
    public class ActionWaitForElevator : GameAction
    {
        private readonly bool _entering;

        public ActionWaitForElevator(bool entering)
        {
            _entering = entering;
        }

        public override GameAction Clone()
        {
            return new ActionWaitForElevator(_entering);
        }

        internal override void OnUpdate()
        {
            base.OnUpdate();
            throw new NotImplementedException();
        }
    }
}
