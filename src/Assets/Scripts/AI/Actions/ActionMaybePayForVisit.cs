/*
 * Charges the agent for visiting the context target. A service component takes a visit payment,
 * and an event space component takes an attendance payment.
 */
namespace Game.AI.Actions
{
    public class ActionMaybePayForVisit : GameAction
    {
        public ActionMaybePayForVisit()
        {
        }

        public override GameAction Clone()
        {
            return new ActionMaybePayForVisit();
        }

        internal override void OnStarted()
        {
            base.OnStarted();
            var service = Game.ctx.entityman.Find(context.targetid);
            if (service != null) {
                // The two checks are independent, so a target with both components charges for
                // each. A missing target ends successfully with no payment.
                if (service.components.service != null) {
                    service.components.service.PayForVisit(context.agent);
                }

                if (service.components.eventspace != null) {
                    service.components.eventspace.PayToAttend(context.agent);
                }
            }
            Stop(true);
        }
    }
}
