/*
 * One template's configs, deserialized from JSON by EntityManager under the template's name. A
 * null field means the entity lacks that part. EntityManager matches these field names against
 * EntityData's fields to decide which data objects to create.
 */
using Game.Entities.Config;

namespace Game.Session.Entities.Config
{
    // One entry of Templates.json: the configs that make up an entity
    public class EntityTemplate
    {
        /// <summary>
        /// Filled from the dictionary key at load, not from the JSON entry.
        /// </summary>
        public string template;
        public PlacementConfig placement;
        public SpriteConfig sprite;
        public UnitConfig unit;
        public FloorConfig floor;
        public PathConfig path;
        public PeepConfig peep;
        public NavigationConfig navigation;
        public ResidenceConfig residence;
        public EmptySpaceConfig emptyspace;
        public SfxConfig sfx;
        public HotelRoomConfig hotelroom;
        public ServiceConfig service;
        public EventspaceConfig eventspace;
        public WorkplaceConfig workplace;
        public TokenGrantConfig tokens;
        public TrashConfig trash;
        public VendingConfig vending;
        public VfxConfig vfx;
    }
}
