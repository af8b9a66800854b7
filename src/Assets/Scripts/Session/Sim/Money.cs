/*
 * Wraps a whole amount of currency, with explicit conversions from a float, which is rounded, and
 * to an int.
 */
using System;

namespace Game.Session.Sim {

// Whole currency units
public struct Money {
   public int amount;

   public static explicit operator Money(float value) {
      // Math.Round rounds halves to even by default, so 2.5 becomes 2 and 3.5 becomes 4.
      return new Money { amount = (int)Math.Round(value) };
   }

   public static explicit operator int(Money value) {
      return value.amount;
   }

   public override string ToString() {
      return amount.ToString();
   }
}

}
