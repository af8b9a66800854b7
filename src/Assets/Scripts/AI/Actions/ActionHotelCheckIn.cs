/*
 * Checks the agent into the hotel on its update. If the assigned room is dirty, it logs a
 * no-clean-rooms thought with sathit as the valence. The action succeeds only when a room was
 * assigned.
 */
using Game.Session.Entities;
using Game.Session.Entities.Data;

namespace Game.AI.Actions
{
    public class ActionHotelCheckIn : GameAction
    {
        public float sathit;

        public ActionHotelCheckIn()
        {
        }

        public override GameAction Clone()
        {
            return new ActionHotelCheckIn { sathit = sathit };
        }

        internal override void OnUpdate()
        {
            base.OnUpdate();
            Entity room = Game.ctx.sim.hotel.GuestCheckIn(agent);
            if (room != null && room.components.hotelroom.isDirty) {
                ActionLogThought.AddThought(context.agent, PeepThought.HotelNoCleanRooms, sathit);
            }
            Stop(room != null);
        }
    }
}
