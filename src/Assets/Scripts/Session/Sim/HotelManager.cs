using System;
using Game.Session.Entities;

namespace Game.Session.Sim {

public class HotelManager {
   public Entity GuestCheckIn(Entity guest) {
      throw new NotImplementedException();
   }

   public bool GuestTryCheckOut(Entity guest, bool abort) {
      throw new NotImplementedException();
   }

   public void GuestDailyPayAndDirtyRoom(Entity guest) {
      throw new NotImplementedException();
   }

   public void OnHotelGuestLoggedThought(Entity guest, PeepThought thought, float valence) {
      throw new NotImplementedException();
   }

   public Money ComputeRoomRate(string template) {
      throw new NotImplementedException();
   }
}

}
