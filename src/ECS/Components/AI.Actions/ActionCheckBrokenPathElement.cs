using System;

namespace Game.AI.Actions
{
    public class ActionCheckBrokenPathElement : GameAction
    {
        private readonly int _linkentityid;

        public ActionCheckBrokenPathElement(int linkentityid)
        {
            _linkentityid = linkentityid;
        }

        public override GameAction Clone()
        {
            return new ActionCheckBrokenPathElement(_linkentityid);
        }

        internal override void OnStarted()
        {
            base.OnStarted();
            throw new NotImplementedException();
        }
    }
}
