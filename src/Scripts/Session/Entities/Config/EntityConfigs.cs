using System;
using Game.Session.Board;
using Game.Session.Entities.Components;

namespace Game.Session.Entities.Config
{
    public class PlacementConfig : BaseConfig
    {
        public GridPos size = new GridPos(1, 1);
        public override Type GetComponentType() => typeof(PlacementComponent);
    }

    public class FloorConfig
    {
    }

    public class PathConfig
    {
        public PathModType type;
        public float speed = 1;
    }

    public class PeepConfig : BaseConfig
    {
        public bool hasCart;
        public bool isHotelGuest;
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

    public class SfxConfig : BaseConfig
    {
        public string emitter;
        public override Type GetComponentType() => typeof(SfxComponent);
    }
}
