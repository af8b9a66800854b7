namespace Game.Session.Entities.Components
{
    // Behaviour attached to an entity by one of its configs
    public abstract class BaseComponent
    {
        public Entity entity { get; private set; }

        public virtual void Initialize(Entity entity)
        {
            this.entity = entity;
        }

        public virtual void Release()
        {
        }
    }
}
