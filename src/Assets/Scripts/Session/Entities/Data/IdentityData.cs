/*
 * Per-entity identity: an id, where 0 means invalid, a random generator, an optional mod id and an
 * enabled flag.
 */
using MideTra.Math;

namespace Game.Session.Entities.Data
{
    public class IdentityData
    {
        public int id;
        public Xorshift rng;
        public string modid;
        public bool enabled = true;

        public bool isInvalid => id == 0;
        public bool IsModEntity => modid != null;
    }
}
