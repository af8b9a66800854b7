/*
 * A one-step check in a peep's script: on start it looks up the connector entity by its id and
 * stops at once, succeeding only if that entity exists and its placement is not marked broken.
 */
namespace Game.AI.Actions
{
    // Fails when the connector about to be used is broken or gone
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
            var connector = Game.ctx.entityman.Find(_linkentityid);
            Stop(connector != null && !connector.data.placement.broken);
        }
    }
}
