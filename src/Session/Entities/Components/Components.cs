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
        // the unit's satisfaction follows its workers' happiness; force sets it at once
        public void UpdateSatisfaction(bool force)
        {
            var workers = entity.data.workplace?.workers;
            if (workers == null || workers.Count == 0)
            {
                return;
            }
            float sum = 0f;
            foreach (var worker in workers)
            {
                sum += Game.ctx.entityman.Find(worker.peepid)?.data.peep.happiness.current ?? 0f;
            }
            var sat = entity.data.unit.satvalue;
            if (force)
            {
                sat.SetGoalAndCurrent(sum / workers.Count);
            }
            else
            {
                sat.SetGoal(sum / workers.Count);
                sat.Update();
            }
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
        // takes on peeps of its worker templates that work nowhere yet
        public void HireWorkers()
        {
            var config = entity.config.workplace;
            var workers = entity.data.workplace.workers;
            foreach (var peep in Game.ctx.entityman.entities)
            {
                if (workers.Count < config.GetWorkerCount() && peep.data.peep != null && !peep.data.peep.HasWorkHere
                    && config.workertemplates.Contains(peep.config.template))
                {
                    peep.data.peep.workid = entity.id;
                    workers.Add(new Sim.WorkerInstance { peepid = peep.id });
                }
            }
        }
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
