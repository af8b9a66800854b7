/*
 * On Enabled, EntityManager activates an entity's GameObject; on any other event it deactivates
 * it.
 */
namespace Game.Session.Entities
{
    public enum EntityEventType { Enabled, Disabled }
}
