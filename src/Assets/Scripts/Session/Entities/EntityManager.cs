/*
 * Loads entity templates from the Templates JSON resource and turns them into entities. Each
 * entity gets an id, a random generator seeded with that id, data objects, a GameObject under a
 * shared root, and components. Creation is driven by reflection: a data object is made for each
 * template config whose field name matches an EntityData field, and a component is made for each
 * BaseConfig the template holds. Identity and selection components are always added, plus a sprite
 * component when the template has a sprite. Ids come from a counter that Restore pushes past saved
 * ids. Update steps only the sprite and path components, and Release destroys every entity with
 * shutdown set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Game.Components;
using Game.Session.Assets;
using Game.Session.Entities.Components;
using Game.Session.Entities.Config;
using Game.Session.Entities.Data;
using Game.Util;
using MideTra.Math;
using MideTra.Util;
using MideTra.Utils;
using UnityEngine;

namespace Game.Session.Entities
{
    // Entity templates, and the entities made from them
    public class EntityManager : BaseManager
    {
        /// <summary>
        /// Keyed by template name; null until Initialize runs.
        /// </summary>
        private Dictionary<string, EntityTemplate> _templates;
        private readonly Dictionary<int, Entity> _entities = new Dictionary<int, Entity>();
        /// <summary>
        /// Starts at 1, so newly created entities never get id 0, which HotelManager and
        /// SupportManager treat as "none".
        /// </summary>
        private int _nextid = 1;
        public GameObject root;

        public IEnumerable<Entity> entities => _entities.Values;

        public override List<Type> GetManagerDependencies()
        {
            return new List<Type>() { typeof(MaterialManager) };
        }

        public override void Initialize(SessionContext ctx)
        {
            base.Initialize(ctx);
            _templates = ResourceUtil.LoadParseAndDeserialize<Dictionary<string, EntityTemplate>>("Templates", ResourceType.JSONFile);
            foreach (var kvp in _templates)
            {
                // The key becomes the template's name, which FindTemplate looks up and which
                // starts each GameObject's name.
                kvp.Value.template = kvp.Key;
                kvp.Value.placement = kvp.Value.placement ?? new PlacementConfig();
            }
            root = new GameObject("Entities");
        }

        public override void Release()
        {
            // Copied first because DestroyEntity removes entries from _entities while this loop
            // runs.
            foreach (var e in new List<Entity>(_entities.Values))
            {
                DestroyEntity(e, true);
            }
            UnityEngine.Object.Destroy(root);
            base.Release();
        }

        public override void Update()
        {
            base.Update();
            float dt = ctx.clock.deltaTimeSim;
            foreach (var e in _entities.Values)
            {
                e.components.sprite?.Update(dt);
                e.components.path?.Update(dt);
            }
        }

        public EntityTemplate FindTemplate(string template) => DictionaryUtil.FindOrWarn(_templates, template, "Unknown template");

        public Entity Find(int id)
        {
            Entity e;
            return _entities.TryGetValue(id, out e) ? e : null;
        }

        public Entity CreateByName(string templatename) => CreateByTemplate(FindTemplate(templatename));

        public Entity CreateByTemplate(EntityTemplate template) => Create(template, null);

        // a saved entity, with its id and data
        public Entity Restore(EntityTemplate template, EntityData data)
        {
            // Example: a saved id of 7 with _nextid at 3 raises the counter to 8. Max only ever
            // raises it, so restoring in any order keeps new ids clear of restored ones.
            _nextid = Math.Max(_nextid, data.ident.id + 1);
            return Create(template, data);
        }

        private Entity Create(EntityTemplate template, EntityData data)
        {
            var entity = new Entity
            {
                config = template,
                events = new Listeners<EntityEventType>(),
                components = new EntityComponents(),
                data = data ?? new EntityData(),
            };
            // A restored entity keeps its saved id and does not advance the counter.
            int id = data != null ? data.ident.id : _nextid++;
            var rng = new Xorshift();
            // Seeding with the id gives a restored entity a generator that starts its stream from
            // the beginning again, not from where it stood when saved.
            rng.Init((uint)id);
            // Saved data keeps its own identity object, but its rng is replaced either way.
            entity.data.ident = entity.data.ident ?? new IdentityData { id = id };
            entity.data.ident.rng = rng;
            // For each EntityData field that is still null and shares its name with a non-null
            // template config, a default object of that field's type is created. Data that was
            // saved and already set is kept.
            foreach (FieldInfo f in typeof(EntityData).GetFields())
            {
                var config = typeof(EntityTemplate).GetField(f.Name);
                if (f.GetValue(entity.data) == null && config != null && config.GetValue(template) != null)
                {
                    f.SetValue(entity.data, Activator.CreateInstance(f.FieldType));
                }
            }
            // Restored entities keep their saved unit instance. This step relies on data.unit
            // having been set, which the loop above does when that field is null.
            if (data == null && template.unit != null && (template.unit.locname != null || template.unit.locpattern != null))
            {
                entity.data.unit.instance = UnitInstanceData.Make(template, rng);
            }
            // Example: a template named Shop with id 12 names the GameObject "Shop:12".
            entity.go = new GameObject(template.template + ":" + id);
            entity.go.transform.SetParent(root.transform);
            entity.events.Add(type => entity.go.SetActive(type == EntityEventType.Enabled));
            // Registered before any component is initialized, so Find can already return this
            // entity during those Initialize calls.
            _entities[id] = entity;

            var comps = new List<BaseComponent>() { new IdentityComponent(), new SelectionComponent() };
            if (template.sprite != null)
            {
                comps.Add(new SpriteComponent());
            }
            foreach (FieldInfo f in typeof(EntityTemplate).GetFields())
            {
                var config = f.GetValue(template) as BaseConfig;
                if (config != null)
                {
                    // The component type needs a public parameterless constructor, or Activator
                    // throws.
                    comps.Add((BaseComponent)Activator.CreateInstance(config.GetComponentType()));
                }
            }
            foreach (var comp in comps)
            {
                foreach (FieldInfo f in typeof(EntityComponents).GetFields())
                {
                    // The match is on the exact type, so a subclass instance does not fill a field
                    // typed as its base class.
                    if (f.FieldType == comp.GetType())
                    {
                        f.SetValue(entity.components, comp);
                    }
                }
            }
            // Initialize runs only after every field is set, so during its own Initialize a
            // component can reach any sibling through entity.components.
            foreach (var comp in comps)
            {
                comp.Initialize(entity);
            }
            return entity;
        }

        public void DestroyEntity(Entity entity, bool shutdown)
        {
            foreach (FieldInfo f in typeof(EntityComponents).GetFields())
            {
                (f.GetValue(entity.components) as BaseComponent)?.Release();
            }
            UnityEngine.Object.Destroy(entity.go);
            _entities.Remove(entity.id);
            // Clearing events drops all listeners, including the one that toggles the destroyed
            // GameObject.
            entity.events = null;
        }
    }
}
