/*
 * Tracks where an entity sits and its build state. A world position of -10000 on either axis marks
 * the position as unset.
 */
using Game.Session.Board; 
using System.Diagnostics.CodeAnalysis;
using Game.Services;

namespace Game.Session.Entities.Data
{
    public class PlacementData
    {
        static readonly public int INVALID_POS = -10000;
        static readonly public WorldPos INVALID_POS_VECTOR = new WorldPos(INVALID_POS, INVALID_POS);
        /// <summary>
        /// invalidpos looks only at worldpos, so this grid default is never checked there.
        /// </summary>
        static readonly public GridPos INVALID_GRID_POS = new GridPos(0,0);
        
        public bool inserted = false;

        public bool isbuilt;

        // positionning
        public WorldPos worldpos = INVALID_POS_VECTOR;
        public GridPos gridpos = INVALID_GRID_POS; // base position on grid
        /// <summary>
        /// True if either axis still holds the sentinel.
        /// </summary>
        public bool invalidpos => worldpos.x == INVALID_POS || worldpos.y == INVALID_POS; 
        public bool broken;
    }
}
