/*
 * An instant action that hands the agent to the hotel's daily pay-and-dirty-room step and then
 * ends successfully.
 */
namespace Game.AI.Actions
{
    public class ActionHotelDirtyRoom : GameAction
    {
        public ActionHotelDirtyRoom()
        {
        }

        public override GameAction Clone()
        {
            return new ActionHotelDirtyRoom();
        }
        internal override void OnStarted()
        {
            base.OnStarted();
            Game.ctx.sim.hotel.GuestDailyPayAndDirtyRoom(agent);
            Stop(true);
        }
    }
}
