/*
 * Stores how much a collector entity currently holds.
 */
namespace Game.Session.Entities.Data
{
    public class CollectorData
    {
        public int stored;
    }
}
