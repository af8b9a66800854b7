/*
 * A value type holding a property name, a boolean value and a float exp.
 */
namespace Game.Session.Entities.Data
{
    public struct PeepMemoryEntry
    {
        public float exp;
        public string prop;
        public bool value;
    }
}
