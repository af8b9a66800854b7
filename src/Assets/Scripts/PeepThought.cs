/*
 * Thoughts a peep can have; Loc.PeepThought lowercases a member's name to build its string key, so
 * FindBarOK becomes peep.thought.findbarok.
 */
namespace Game {

public enum PeepThought {
   Noop,
   HotelNoCleanRooms,
   TooManyStairs,
   TooManyEscalators,
   FindCoffeeOK,
   FindBreakfastOK,
   FindLunchOK,
   FindDinnerOK,
   FindBarOK,
   VisitRetailOK,
   VisitCasinoOK,
   FindCoffeeFail,
   FindBreakfastFail,
   FindLunchFail,
   FindDinnerFail,
   FindBarFail,
   VisitRetailFail,
   VisitCasinoFail,
}

}
