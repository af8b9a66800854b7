/*
 * Requires the player to hold at least each listed token count. An empty dictionary is always
 * satisfied, and the entity argument is not consulted.
 */
using System.Collections.Generic;
using Game.Session.Entities;
using Game.Session.Sim;

namespace Game.Systems.Requirements {

// Token minimums the player must hold
public class GameStateRequirements {
   public Dictionary<TokenType, int> tokens = new Dictionary<TokenType, int>();

   public bool AllSatisfied(Entity e) {
      foreach (var kvp in tokens) {
         if (!Game.ctx.sim.player.CanSpendTokens(kvp.Key, kvp.Value)) {
            return false;
         }
      }
      return true;
   }
}

}
