/*
 * Tracks whether a path is open and whether opening it was requested.
 */
using System.Diagnostics.CodeAnalysis;

namespace Game.Session.Entities.Data
{
    public class PathData
    {
        public bool open;
        public bool openrequested;
    }
}
