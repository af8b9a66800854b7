namespace Game.Session.Entities.Components
{
    public class IdentityComponent : BaseComponent
    {
        // a stable hash of the entity's id and a salt, to seed its random draws
        public uint ConvertIdToHashUInt(uint salt)
        {
            unchecked
            {
                uint h = (uint)entity.id * 2654435761u ^ salt * 40503u;
                h ^= h >> 15;
                h *= 2246822519u;
                return h ^ (h >> 13);
            }
        }
    }
}
