/*
 * Stores a vending spawn layout name and a static shared index.
 */
using System.Diagnostics.CodeAnalysis;

namespace Game.Session.Entities.Data
{
    public class VendingData
    { 
        public string layoutname; // spawn layout name

        public static int vendingindex = 0;

    }
}
