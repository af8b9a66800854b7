/*
 * Links a runtime entity to its GameObject, template, components and data. Its state flags come
 * from which references are set: data means initialized, go means attached, and a null events
 * means destroyed.
 */
using UnityEngine;
using MideTra.Util;
using Game.Services;  
using Game.Session;
using Game.Session.Entities;
using Game.Session.Board;
using Game.Session.Entities.Config;
using Game.Session.Entities.Components;
using Game.Session.Entities.Data;

namespace Game.Session.Entities
{
    public class Entity
    {
        public Listeners<EntityEventType> events;
        public GameObject go; // shortest-path GameObject ref
        public EntityTemplate config;
        public EntityComponents components;
        public EntityData data;

        public bool initialized => data != null;
        public bool attached => go != null;
        /// <summary>
        /// The setter writes ident.enabled and fires Enabled or Disabled. It needs both data and
        /// events to be non-null.
        /// </summary>
        public bool enabled { get => data != null && data.ident.enabled; set { data.ident.enabled = value; events.Invoke(value ? Session.Entities.EntityEventType.Enabled : Session.Entities.EntityEventType.Disabled); } }
        public bool destroyed => events == null;
        /// <summary>
        /// Returns 0 when data is null, the same value IdentityData treats as invalid.
        /// </summary>
        public int id => data != null ? data.ident.id : 0;
        
        /// <summary>
        /// The result has the form template:id, for example unit:42.
        /// </summary>
        public string GetUniqueName()
        {
            string name = id.ToString();
            return config.template + ":" + name;
        }

        public override string ToString()
        {
            return "[Entity name=" + GetUniqueName() + "]";
        }
    }
}
