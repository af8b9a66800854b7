/*
 * Stores the wallpaper id chosen for a floor.
 */
using System.Diagnostics.CodeAnalysis;

namespace Game.Session.Entities.Data
{
    public class FloorData
    {
        public string wallpaperid;
    }
}
