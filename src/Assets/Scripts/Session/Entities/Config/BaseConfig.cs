using System;

namespace Game.Session.Entities.Config
{
    // A config whose presence in a template gives the entity a component
    public abstract class BaseConfig
    {
        /// <summary>
        /// EntityManager adds one component of this type for each non-null config field of a
        /// template.
        /// </summary>
        public abstract Type GetComponentType();
    }
}
