/*
 * Entity components that act on the shared sim. Selecting an empty space shows or hides the
 * move-in dialog. A unit's satisfaction follows the average happiness of its workers. Earning
 * units send each payment to the player's cash and to the unit's daily service totals, and dirty
 * hotel rooms open housekeeping tasks. Workplaces hire idle peeps, and visits can grant or take
 * Buzz tokens.
 */
using System;
using Game.Session.Board;

namespace Game.Session.Entities.Components
{
    // A selected empty space shows its move-in dialog
    public class SelectionComponent : BaseComponent
    {
        public void OnSelected(BoardManager board)
        {
            if (entity.components.emptyspace != null)
            {
                Game.ctx.sim.moveins.ShowDialog(entity);
            }
        }

        public void OnDeselected(BoardManager board)
        {
            if (entity.components.emptyspace != null)
            {
                Game.ctx.sim.moveins.HideDialogs();
            }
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
                // A worker whose peep entity is gone counts as 0 happiness but still counts in the
                // divisor, so it lowers the average.
                sum += Game.ctx.entityman.Find(worker.peepid)?.data.peep.happiness.current ?? 0f;
            }
            var sat = entity.data.unit.satvalue;
            if (force)
            {
                // For example, workers at 0.8 and 0.4 give 0.6. With force, both the goal and the
                // current value are set there; otherwise 0.6 only becomes the goal, followed by
                // one Update call.
                sat.SetGoalAndCurrent(sum / workers.Count);
            }
            else
            {
                sat.SetGoal(sum / workers.Count);
                sat.Update();
            }
        }
    }

    // A unit that earns: its payments go into cash and its daily revenues
    public abstract class EarningComponent : BaseComponent
    {
        public override void Initialize(Entity entity)
        {
            base.Initialize(entity);
            // Makes sure service data exists before Earn writes today's totals into it.
            entity.data.service = entity.data.service ?? new Data.ServiceData();
        }

        public void Earn(Sim.Money amount)
        {
            Game.ctx.sim.player.Earn(amount);
            // Bound by ref, so the updates below write to the service data's own today field.
            ref var today = ref entity.data.service.today;
            // Money is rebuilt from the summed amounts: revenues of 100 plus a payment of 25
            // become 125, and customers goes up by one for each payment.
            today.revs = new Sim.Money { amount = today.revs.amount + amount.amount };
            today.customers++;
        }
    }

    public class HotelRoomComponent : EarningComponent
    {
        public bool isDirty => entity.data.unit.grime > 0;

        // a dirty room asks for housekeeping
        public void SetDirty(bool dirty)
        {
            // Grime is set only to 0 or 1 here, and each call with true calls OpenTask again, even
            // when the room is already dirty.
            entity.data.unit.grime = dirty ? 1 : 0;
            if (dirty)
            {
                Game.ctx.sim.support.OpenTask(Sim.SupportTaskType.Housekeeping, entity.id);
            }
        }
    }

    public class ServiceComponent : EarningComponent
    {
        public void PayForVisit(Entity peep)
        {
            Earn((Sim.Money)entity.config.service.price);
        }
    }

    public class EventspaceComponent : EarningComponent
    {
        private static int s_lastevent;
        public int eventid;

        public void StartShow()
        {
            // One static counter serves every event space, so the first show gets 1, and 0 means
            // no show has started here.
            eventid = ++s_lastevent;
        }

        // the ticket, while a show is on; the attendee then attends it
        public void PayToAttend(Entity peep)
        {
            // Before any show, attending charges nothing and records nothing.
            if (eventid == 0)
            {
                return;
            }
            Earn((Sim.Money)entity.config.eventspace.ticket);
            peep.data.peep.eventstate.eventid = eventid;
        }
    }

    public class TokenGrantComponent : BaseComponent
    {
        // a Buzz token granted (happy) or taken (upset), with the config's probability
        public void MaybeGenerateBuzz(Entity peep, bool happy)
        {
            var config = entity.config.tokens;
            // The seed mixes the peep's id with this entity's id, so a given peep at a given place
            // always draws the same number. With a probability of 0.3, that pair either always or
            // never changes Buzz.
            var rng = new MideTra.Math.Xorshift();
            rng.Init(peep.components.ident.ConvertIdToHashUInt((uint)entity.id));
            if (rng.GenerateFloat() < (happy ? config.happybuzzprob : config.upsetbuzzprob))
            {
                Game.ctx.sim.player.AddTokens(Sim.TokenType.Buzz, happy ? 1 : -1);
                entity.data.service.today.buzz += happy ? 1 : -1;
            }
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
                // Hiring stops once the worker count reaches GetWorkerCount. Only peeps whose
                // HasWorkHere is false and whose template is listed qualify, taken in entity
                // order.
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
