/*
 * Plans a route for the agent and turns it into a chain of movement actions. On start it resolves
 * a target point from the context and queues an asynchronous path search. The search callback
 * either records failure or interrupts the running script with the generated actions, and the next
 * update stops this action. The path is split into runs of one link kind (walking, elevator,
 * stairs or escalator, residential), each becoming ActionFollowPath segments with visibility,
 * animation, waiting and broken-path steps around them. Stair and escalator runs are counted per
 * instance, and a complaint thought is queued when a count reaches its limit.
 */
using MideTra.AI;
using MideTra.Math;
using Game.AI.Actions.Behaviors;
using Game.Session.Board;
using Game.Session.Entities;
using Game.Session.Entities.Config;
using Game.Services;
using Game.UI.Session;
using System.Collections.Generic;
using UnityEngine;

namespace Game.AI.Actions
{
    /// <summary>
    /// One waypoint for ActionFollowPath: a fractional grid position plus a speed factor applied to
    /// the agent's walk speed.
    /// </summary>
    public struct PathElement
    {
        public float x;
        public float y;
        public float speed;

        public static explicit operator GridPosF(PathElement pos)
        {
            return new GridPosF(pos.x, pos.y);
        }

        /// <summary>
        /// True only for the default all-zero value, as produced by new PathElement().
        /// </summary>
        public bool IsReset => x == 0f && y == 0f && speed == 0f;
    }

    public class ActionNavigate : GameAction
    {
        /// <summary>
        /// Run counts at which a complaint thought is queued. Because the check is an equality,
        /// each complaint fires at most once per instance.
        /// </summary>
        private const int MAX_STAIRS = 5;
        private const int MAX_ESCALATORS = 7;
        private const float TOO_MUCH_WALKING_VALENCE = -0.1f;

        /// <summary>
        /// One generator is shared by all instances and reseeded in each elevator run, so every
        /// draw depends on the seed set just before it.
        /// </summary>
        static IRandom s_rng = new Xorshift();

        private GridCell _target = null;
        private GridPosF _targetpos;
        private int _totalstairs = 0;
        private int _totalescalators = 0;

        private enum Outcome {
            Pending,
            Success,
            Failure
        }
        /// <summary>
        /// Written by the search callback and polled in OnStarted and OnUpdate to stop with the
        /// recorded outcome.
        /// </summary>
        private Outcome _done = Outcome.Pending;

        public bool delivery;

        public ActionNavigate()
        {
        }

        public override GameAction Clone()
        {
            // Only delivery is copied, so the target, outcome and stair and escalator counters
            // start fresh.
            return new ActionNavigate { delivery =  delivery };
        }

        internal bool IsDone => _done != Outcome.Pending;

        internal override void OnStarted()
        {
            base.OnStarted();
            // An action that already has an outcome stops with it instead of searching again.
            if (IsDone) {
                Stop(_done == Outcome.Success);
                return;
            }

            // The cart is used only for deliveries by peeps configured with one, and Stop turns it
            // off again.
            bool hascart = delivery && agent.config.peep.hasCart;
            agent.components.peep.SetUsingCart(hascart);

            TryFindTarget();
            // If no target cell can be resolved, the action fails at once without a search.
            if (_target == null) {
                Stop(false);
                return;
            }
            GridPos start = agent.data.placement.gridpos;
            // Starting on the target cell succeeds at once, with no walking.
            if (start.Equals(_target.pos)) {
                Stop(true);
                return;
            }

            // The search completes asynchronously: ProcessNavResult sets _done, and the next
            // OnUpdate stops the action.
            Game.ctx.board.nav.AddSearch(start, _target.pos, context.agent.id, ProcessNavResult);
        }

        /// <summary>
        /// Every stop, whether success or failure, clears the cart use set in OnStarted.
        /// </summary>
        public override void Stop(bool success)
        {
            agent.components.peep.SetUsingCart(false);
            base.Stop(success);
        }

        internal override void OnUpdate()
        {
            base.OnUpdate();
            if (IsDone) {
                Stop(_done == Outcome.Success);
                return;
            }
        }

        /// <summary>
        /// Resolves the target once. An explicit context position wins over a target id. For an
        /// entity, the point is its grid position plus half its size; for example, a 4x2 entity at
        /// (10,3) gives (12,4).
        /// </summary>
        private void TryFindTarget()
        {
            if (_target != null) { return; }


            GridPosF? targetpos = null;
            if (context.targetpos != null)
            {
                targetpos = context.targetpos.Value;
            } else if (context.targetid != 0)
            {
                Entity entity = Game.ctx.entityman.Find(context.targetid);
                if (entity != null) {
                    GridPosF pos = entity.data.placement.gridpos;
                    GridPosF addsize = entity.config.placement.size;
                    addsize.x *= 0.5f;
                    addsize.y *= 0.5f;
                    targetpos = pos.Add(addsize);
                }
            }
            if (targetpos != null) {
                _targetpos = targetpos.Value;
                // _targetpos keeps the fractional point for the final walk, and _target is the
                // cell containing it, or null when FindGridCellOrNull finds none.
                _target = Game.ctx.board.grid.FindGridCellOrNull((GridPos)_targetpos);
            }
        }

        private void ProcessNavResult(NavResult result)
        {
            // A null result or a failure status shows failure feedback and marks the outcome as
            // failed.
            if (result == null || result.status == NavResult.Status.FAILURE) {
                ShowFailure();
                _done = Outcome.Failure;
                return;
            }

            // Generated actions are inserted only when this action still belongs to a script, but
            // success is recorded either way.
            if (Script != null) {
                Game.ctx.board.debug.ShowPath(result);
                List<MideTra.AI.Action> actions = MakeNavActions(result);
                (Script as GameScript).InterruptWithActions(actions);
            }
            _done = Outcome.Success;
        }

        private void ShowFailure()
        {
            // Failure feedback is suppressed while any tutorial runs.
            if (Game.serv.tutorial.IsAnyRunning) return;

            if (agent != null && agent.components.peep != null) {
                agent.components.peep.OnNavigationFail(_target, _targetpos); 
            }
        }

        /// <summary>
        /// Walks the path in runs. Each producer consumes consecutive links of its kind starting at
        /// i and returns the index where the kind changes; for example, walk, walk, stairs, walk
        /// yields runs of 2, 1 and 1. If a producer consumes no link, i would not advance, so the
        /// loop stops. A final walk to the exact target point is then appended.
        /// </summary>
        private List<MideTra.AI.Action> MakeNavActions(NavResult nav)
        {
            var actions = new List<MideTra.AI.Action>();

            var path = nav.path;
            for (int i = 0; i < path.Count;) {
                int next = i;
                var link = path[i];
                var linktype = GetLinkPath(link);

                switch (linktype) {
                case PathModType.Elevator:
                case PathModType.ElevatorWide:
                    next = ProduceElevatorActions(linktype, path, i, actions);
                    break;
                case PathModType.Stairs:
                case PathModType.Escalator:
                    next = ProduceStairsOrEscalatorActions(path, i, actions);
                    break;
                case PathModType.Residential:
                    next = ProduceResidentialActions(path, i, actions);
                    break;
                default:
                    next = ProduceWalkActions(path, i, actions);
                    break;
                }
                if (next == i) { break; }
                i = next;
            }

            if (path.Count > 0) {
                ProduceFinalWalkAction(path[path.Count - 1], actions);
            }

            return actions;
        }

        /// <summary>
        /// Gathers consecutive links that have no connection into one plain walking segment.
        /// </summary>
        private int ProduceWalkActions(List<SearchLink> path, int next, List<MideTra.AI.Action> actions)
        {
            var walk = new Queue<PathElement>();
            var lastpos = new PathElement();
            for ( ; next < path.Count; next++) {
                var link = path[next];
                if (!IsWalkLink(link)) {
                    break;
                }
                lastpos = MakePathElement(link, false);
                walk.Enqueue(lastpos);
            }
            actions.Add(new ActionFollowPath(walk, PathModType.None, delivery));
            return next;
        }

        /// <summary>
        /// Reuses the last link's waypoint but replaces its position with the exact target point
        /// and its speed with the default. The agent therefore ends on the fractional target, such
        /// as an entity's centre, rather than on the cell's own waypoint position.
        /// </summary>
        private void ProduceFinalWalkAction(SearchLink last, List<MideTra.AI.Action> actions)
        {
            PathElement lastpos = MakePathElement(last, false);
            lastpos.x = _targetpos.x;
            lastpos.y = _targetpos.y;
            lastpos.speed = SearchLink.DefaultSpeed;

            var walk = new Queue<PathElement>();
            walk.Enqueue(lastpos);

            actions.Add(new ActionFollowPath(walk, PathModType.None, delivery));
        }

        /// <summary>
        /// Converts one end of a link into a waypoint, shifting x by 0.5 into the middle of the
        /// cell and leaving y unchanged; for example, cell (3,7) gives (3.5,7).
        /// </summary>
        private static PathElement MakePathElement(SearchLink link, bool source)
        {
            GridPos pos = source ? link.source : link.target;

            GridPosF xy = new GridPosF(pos.x + 0.5f, pos.y);
            float speed = link.GetSpeed();
            return new PathElement() { x = xy.x, y = xy.y, speed = speed };
        }

        private static bool IsWalkLink(SearchLink link)
        {
            return link.conn == null;
        }

        /// <summary>
        /// The type comes from the path config of the entity at the connection's lower cell.
        /// Unconnected links, missing entities and entities without a path config all count as
        /// walking.
        /// </summary>
        private static PathModType GetLinkPath(SearchLink link)
        {
            if (link.conn == null) {
                return PathModType.None;
            }
            Entity entity = Game.ctx.board.grid.FindEntityOrNull(link.conn.lower.pos);
            if (entity == null) {
                return PathModType.None;
            }
            PathConfig config = entity.config.path;
            return config != null ? config.type : PathModType.None;
        }

        /// <summary>
        /// Builds the sequence for a run of links of the same elevator type. The agent walks to the
        /// boarding point, plays the enter animation, waits for the elevator and pauses. It is then
        /// hidden, rides to the exit point, waits again, pauses and reappears.
        /// </summary>
        private int ProduceElevatorActions(PathModType elevatorType, List<SearchLink> path, int next, List<MideTra.AI.Action> actions)
        {
            // The seed depends on the agent and on how many actions were generated before this
            // run.
            s_rng.Init(context.agent.components.ident.ConvertIdToHashUInt((uint)actions.Count));

            int init = next;
            var start = new PathElement();
            var end = new PathElement();
            SearchLink elevatorlink = null;

            // One random offset of 0 to 0.5 cells is added to the boarding x, and to the exit x
            // when the path ends with this run.
            float rnd = s_rng.Generate(0f, 0.5f);

            for ( ; next < path.Count; next++) {
                elevatorlink = path[next];
                PathModType type = GetLinkPath(elevatorlink);
                if (type != elevatorType) {
                    break;
                }
                // The boarding point is the source cell of the run's first link.
                if (next == init) {
                    start = MakePathElement(elevatorlink, true);
                    start.x += rnd; 
                }
            }

            // When the run ends before the path does, elevatorlink holds the first link after the
            // run, so its source cell is where the ride ends.
            if (next < path.Count) {
                // Check if we're taking more than one elevator, then we either
                // get off at the target floor or we get up the next elevator
                end = MakePathElement(elevatorlink, true);
                // The whole ride uses the boarding link's speed.
                end.speed = start.speed;
            } else {
                // Otherwise we get off the elevator at the target floor
                end = MakePathElement(elevatorlink, false);
                end.speed = start.speed;
                end.x += rnd;
            }

            var walktoelevator = new Queue<PathElement>();
            walktoelevator.Enqueue(start);

            var walkoffelevator = new Queue<PathElement>();
            walkoffelevator.Enqueue(end);

            // Walk to elevator + enter elevator
            actions.Add(new ActionFollowPath(walktoelevator,  PathModType.None, delivery));
            PeepAnim animenter = delivery ? PeepAnim.PeepWalkF5 : PeepAnim.PeepEnterElevator;
            actions.Add(new ActionSetAnimation { name = animenter });
            actions.Add(new ActionWaitForElevator(true));
            // These pauses draw from the same seeded sequence, after the position offset.
            actions.Add(new ActionPause(s_rng.Generate(0f, 0.3f)));
            actions.Add(new ActionChangeVisibility { visible = false });
            actions.Add(new ActionPause(1f));

            // Move with elevator action
            actions.Add(new ActionFollowPath(walkoffelevator,  elevatorType, delivery));

            // Exit elevator
            actions.Add(new ActionWaitForElevator(false));
            actions.Add(new ActionPause(s_rng.Generate(0f, 0.2f)));
            actions.Add(new ActionChangeVisibility { visible = true });

            return next;
        }

        /// <summary>
        /// Collects a run of consecutive stair or escalator links into one segment. The run's
        /// animation type comes from the entity of its first link, and the run counts toward the
        /// per-instance limits.
        /// </summary>
        private int ProduceStairsOrEscalatorActions(List<SearchLink> path, int next, List<MideTra.AI.Action> actions)
        {
            var walk = new Queue<PathElement>();
            var lastpos = new PathElement();
            SearchLink firstlink = null;
            for ( ; next < path.Count; next++) {
                var link = path[next];
                if (firstlink == null) { firstlink = link; }

                // Stairs and escalators share one run, so a mixed run is animated and counted by
                // its first link's type.
                if (GetLinkPath(link) != PathModType.Stairs && GetLinkPath(link) != PathModType.Escalator) {
                    break;
                }
                lastpos = MakePathElement(link, false);
                walk.Enqueue(lastpos);
            }

            bool isstairs = true;
            bool isescalator = false;
            int linkid = firstlink != null && firstlink.conn != null ? firstlink.conn.eid : 0;

            // When the entity is missing, the defaults treat the run as stairs.
            Entity transporter = Game.ctx.entityman.Find(firstlink.conn.eid);
            if (transporter != null) {
                isescalator = transporter.config.path.type == PathModType.Escalator;
                isstairs = transporter.config.path.type == PathModType.Stairs;
            }


            if (isescalator) {
                // Pre-increment with an equality check fires the complaint exactly on the fifth
                // stair run or the seventh escalator run.
                if (++_totalescalators == MAX_ESCALATORS) {
                    actions.Add(new ActionLogThought { thought = PeepThought.TooManyEscalators, valence = TOO_MUCH_WALKING_VALENCE });
                }

            } else if (isstairs) {
                if (++_totalstairs == MAX_STAIRS) {
                    actions.Add(new ActionLogThought { thought = PeepThought.TooManyStairs, valence = TOO_MUCH_WALKING_VALENCE });
                }
            }

            // The broken-path check for the run's transporter id is queued ahead of the walk along
            // it.
            actions.Add(new ActionCheckBrokenPathElement(linkid));
            actions.Add(new ActionFollowPath(walk, isstairs ? PathModType.Stairs : PathModType.Escalator, delivery));
            return next;
        }

        /// <summary>
        /// Residential runs are traversed hidden: the first link's transporter is checked, the
        /// agent is hidden, moves along the run and then reappears.
        /// </summary>
        private int ProduceResidentialActions(List<SearchLink> path, int next, List<MideTra.AI.Action> actions)
        {
            var walk = new Queue<PathElement>();
            var lastpos = new PathElement();
            SearchLink firstlink = null;

            for (; next < path.Count; next++) {
                var link = path[next];
                if (firstlink == null) { firstlink = link; }

                PathModType linktype = GetLinkPath(link);
                if (linktype != PathModType.Residential) {
                    break;
                }
                lastpos = MakePathElement(link, false);
                walk.Enqueue(lastpos);
            }

            int linkid = firstlink != null && firstlink.conn != null ? firstlink.conn.eid : 0;

            actions.Add(new ActionCheckBrokenPathElement(linkid));
            actions.Add(new ActionChangeVisibility { visible = false });
            actions.Add(new ActionFollowPath(walk, PathModType.Residential, delivery));
            actions.Add(new ActionChangeVisibility { visible = true });
            return next;
        }
    }
}
