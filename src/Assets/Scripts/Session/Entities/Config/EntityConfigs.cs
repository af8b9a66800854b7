/*
 * Config classes that can appear in an entity template. Each class deriving from BaseConfig names,
 * through GetComponentType, the component that EntityManager.Create builds when a template holds
 * that config. FloorConfig, NavigationConfig and ResidenceConfig do not derive from it, so on
 * their own they add no component.
 */
using System;
using Game.Session.Board;
using Game.Session.Entities.Components;

namespace Game.Session.Entities.Config
{
    public class PlacementConfig : BaseConfig
    {
        /// <summary>
        /// Defaults to one cell. EntityManager gives every loaded template a PlacementConfig, so
        /// each entity made from one gets a PlacementComponent.
        /// </summary>
        public GridPos size = new GridPos(1, 1);
        public override Type GetComponentType() => typeof(PlacementComponent);
    }

    /// <summary>
    /// PlacementComponent.MoveWorld still reads this config: a floor entity with no unit config
    /// marks its footprint cells with a wall id.
    /// </summary>
    public class FloorConfig
    {
    }

    public class PathConfig : BaseConfig
    {
        public PathModType type;
        public float speed = 1;
        public override Type GetComponentType() => typeof(PathComponent);
    }

    public class PeepTaskHour
    {
        public string task;
        public float hour;
    }

    public class PeepConfig : BaseConfig
    {
        public bool hasCart;
        public bool isHotelGuest;
        public System.Collections.Generic.List<PeepTaskHour> schedule;
        public override Type GetComponentType() => typeof(PeepComponent);
    }

    public class NavigationConfig
    {
        public float speed = 1;
    }

    public class ResidenceConfig
    {
    }

    public class EmptySpaceConfig : BaseConfig
    {
        public EmptySpaceType type;
        public override Type GetComponentType() => typeof(EmptySpaceComponent);
    }

    public class HotelRoomConfig : BaseConfig
    {
        public override Type GetComponentType() => typeof(HotelRoomComponent);
    }

    public class ServiceConfig : BaseConfig
    {
        public float price;
        public override Type GetComponentType() => typeof(ServiceComponent);
    }

    public class EventspaceConfig : BaseConfig
    {
        public float ticket;
        public override Type GetComponentType() => typeof(EventspaceComponent);
    }

    public class SfxConfig : BaseConfig
    {
        public string emitter;
        public override Type GetComponentType() => typeof(SfxComponent);
    }
}
