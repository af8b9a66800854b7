/*
 * Groups an entity's runtime state into one section per feature. Entity.data points here, and
 * Entity's id and enabled properties read ident.
 */
namespace Game.Session.Entities.Data
{
    public class EntityData
    {
        public IdentityData ident;
        public UnitData unit;
        public PlacementData placement;
        public PathData path;
        public PeepData peep;
        public WorkplaceData workplace;
        public ServiceData service;
        public ResidenceData residence;
        public CivicData civic;
        public FloorData floor;
        public CollectorData collector;
        public SpawnerData spawner;
        public VendingData vending;
        public LayoutSwitcherData layoutswitcher;
        public MarqueeData marquee;
    }
}
