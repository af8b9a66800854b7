using System.Linq;
using Game.Session.Board;
using Game.Session.Entities;

namespace Game.Session.Sim {

// Hotel guests: check-in to a free room, daily pay, check-out
public class HotelManager {
   private static bool IsOccupied(Entity room) =>
      Game.ctx.entityman.entities.Any(e => e.data.peep != null && e.data.peep.hotelroomid == room.id);

   // a free room, clean ones first; null when none is free
   public Entity GuestCheckIn(Entity guest) {
      var room = Game.ctx.entityman.entities
         .Where(e => e.components.hotelroom != null && !IsOccupied(e))
         .OrderBy(e => e.components.hotelroom.isDirty)
         .FirstOrDefault();
      if (room != null) {
         var peep = guest.data.peep;
         peep.hotelroomid = room.id;
         peep.hotelguestrate = 1;
         peep.hotellastpaiddate = Game.ctx.clock.day;
         peep.hotelguestid = guest.GetUniqueName();
      }
      return room;
   }

   // frees the room; a guest that never got one may abort
   public bool GuestTryCheckOut(Entity guest, bool abort) {
      var peep = guest.data.peep;
      if (peep.hotelroomid == 0) {
         return abort;
      }
      peep.hotelroomid = 0;
      peep.hotelguestrate = 0;
      peep.hotelguestid = null;
      return true;
   }

   // charges the room rate for each unpaid day, and leaves the room dirty
   public void GuestDailyPayAndDirtyRoom(Entity guest) {
      var peep = guest.data.peep;
      var room = Game.ctx.entityman.Find(peep.hotelroomid);
      if (room == null) {
         return;
      }
      int days = Game.ctx.clock.day - peep.hotellastpaiddate;
      if (days > 0) {
         var amount = new Money { amount = (int)ComputeRoomRate(room.config.template) * peep.hotelguestrate * days };
         room.components.hotelroom.Earn(amount);
         peep.hotellastpaiddate = Game.ctx.clock.day;
      }
      room.components.hotelroom.SetDirty(true);
   }

   public void OnHotelGuestLoggedThought(Entity guest, PeepThought thought, float valence) {
      var room = Game.ctx.entityman.Find(guest.data.peep.hotelroomid);
      room?.data.unit.satvalue.SetGoalAndCurrent(guest.data.peep.happiness.current);
   }

   public Money ComputeRoomRate(string template) {
      var config = Game.ctx.entityman.FindTemplate(template);
      return (Money)config.unit.pays.Evaluate(new GridPos(), config);
   }
}

}
