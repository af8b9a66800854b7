using System;

namespace Game.Screens {

// The game state that loads a saved game
public class GSLoadGame {
   public readonly string saveid;

   public GSLoadGame(string saveid) {
      this.saveid = saveid;
   }
}

}
