/*
 * EntityManager fills these fields by reflection, storing each built component in the field whose
 * type matches the component's type exactly. DestroyEntity releases whatever is non-null. A
 * component type with no field here is still built and initialized, but it cannot be reached
 * through this object and is not released by DestroyEntity.
 */
using Game.Components;
using Game.Session.Entities.Components;

namespace Game.Session.Entities
{
    // The components of an entity; null where its configs ask for none
    public class EntityComponents
    {
        public IdentityComponent ident;
        public PlacementComponent placement;
        public SpriteComponent sprite;
        public SelectionComponent selection;
        public PeepComponent peep;
        public UnitComponent unit;
        public HotelRoomComponent hotelroom;
        public ServiceComponent service;
        public EventspaceComponent eventspace;
        public EmptySpaceComponent emptyspace;
        public SfxComponent sfx;
        public TokenGrantComponent tokens;
        public WorkplaceComponent workplace;
        public TrashComponent trash;
        public VendingComponent vending;
        public VfxComponent vfx;
        public PathComponent path;
    }
}
