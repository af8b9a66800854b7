/*
 * Tries to check the agent out of the hotel on its update and ends with the check-out result as
 * its success flag.
 */
using Game.Session.Entities;

namespace Game.AI.Actions
{
    public class ActionHotelCheckOutOrAbort : GameAction
    {
        public ActionHotelCheckOutOrAbort()
        {
        }

        public override GameAction Clone()
        {
            return new ActionHotelCheckOutOrAbort();
        }

        internal override void OnUpdate()
        {
            base.OnUpdate();
            bool ok = Game.ctx.sim.hotel.GuestTryCheckOut(agent, true);
            Stop(ok);
        }
    }
}
