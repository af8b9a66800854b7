using System;
using Game.Session.Board;

namespace Game.Session.Entities.Components
{
    public class SelectionComponent : BaseComponent
    {
        public void OnSelected(BoardManager board)
        {
            throw new NotImplementedException();
        }

        public void OnDeselected(BoardManager board)
        {
            throw new NotImplementedException();
        }
    }

    public class SfxComponent : BaseComponent
    {
        public bool ShouldPlaySfx() => entity.enabled;
    }

    // An empty space waiting for a tenant
    public class EmptySpaceComponent : BaseComponent
    {
    }

    public class UnitComponent : BaseComponent
    {
        public void UpdateSatisfaction(bool force)
        {
            throw new NotImplementedException();
        }
    }

    public class PeepComponent : BaseComponent
    {
        public void SetPeepAndCartVisibility(global::Game.Components.VisibilityConstraint constraint, bool visible)
        {
            throw new NotImplementedException();
        }

        public void UpdateWalkingPosition(WorldPos pos, Config.PeepAnim anim)
        {
            throw new NotImplementedException();
        }

        public Entity FindWorkplace()
        {
            throw new NotImplementedException();
        }

        public void SetUsingCart(bool usingcart)
        {
            throw new NotImplementedException();
        }

        public void OnNavigationFail(GridCell target, GridPosF targetpos)
        {
            throw new NotImplementedException();
        }
    }

    public class HotelRoomComponent : BaseComponent
    {
        public bool isDirty;
    }

    public class ServiceComponent : BaseComponent
    {
        public void PayForVisit(Entity peep)
        {
            throw new NotImplementedException();
        }
    }

    public class EventspaceComponent : BaseComponent
    {
        public void PayToAttend(Entity peep)
        {
            throw new NotImplementedException();
        }
    }

    public class TokenGrantComponent : BaseComponent
    {
        public void MaybeGenerateBuzz(Entity peep, bool happy)
        {
            throw new NotImplementedException();
        }
    }

    public class WorkplaceComponent : BaseComponent
    {
    }

    public class TrashComponent : BaseComponent
    {
    }

    public class VendingComponent : BaseComponent
    {
    }

    public class VfxComponent : BaseComponent
    {
    }

    public enum MeetingStatus { None, Scheduled, Started, Finished }

    public struct MeetingInfo
    {
        public MeetingStatus status;
        public int day;
        public Config.DailyInterval time;
        public int lefttospawn;
    }
}
