/*
 * Holds the player's cash and per-type token counts. Every cash change goes through SetCash, which
 * tells OnCashChange listeners the old and new amounts. A token type with no entry counts as 0.
 */
using System.Collections.Generic;
using MideTra.Util;

namespace Game.Session.Sim {

// The player's cash and tokens
public class PlayerManager {
   public Money cash;
   public Dictionary<TokenType, int> tokens = new Dictionary<TokenType, int>();
   public Listeners<Money, Money> OnCashChange { get; } = new Listeners<Money, Money>();

   /// <summary>
   /// Spending exactly the whole balance is allowed.
   /// </summary>
   public bool CanSpend(Money amount) => cash.amount >= amount.amount;

   public bool CanSpendTokens(TokenType type, int amount) => GetTokens(type) >= amount;

   public int GetTokens(TokenType type) {
      int count;
      return tokens.TryGetValue(type, out count) ? count : 0;
   }

   public void AddTokens(TokenType type, int delta) {
      // A negative delta takes tokens away.
      tokens[type] = GetTokens(type) + delta;
   }

   public void Earn(Money amount) => SetCash(new Money { amount = cash.amount + amount.amount });

   /// <summary>
   /// No affordability check is made here; callers check with CanSpend first.
   /// </summary>
   public void Spend(Money amount) => SetCash(new Money { amount = cash.amount - amount.amount });

   public void SetCash(Money next) {
      Money before = cash;
      cash = next;
      OnCashChange.Invoke(before, next);
   }
}

}
