/*
 * Moves an agent along a prebuilt queue of waypoints in sim time. Each frame it consumes as many
 * waypoints as the frame's sim delta allows and interpolates within the last partial segment.
 * ActionNavigate builds one of these per run of the path, passing the path type and delivery flag
 * that choose the walking animation. Each step that crosses into another grid cell adds to today's
 * traffic heatmap. The action succeeds when its last waypoint is reached.
 */
using Game.Session.Board;
using Game.Session.Entities.Config;
using MideTra.AI;
using System;
using System.Collections.Generic;

namespace Game.AI.Actions
{
    public class ActionFollowPath : GameAction
    {
        /// <summary>
        /// Heat added to the entered cell for each cell change.
        /// </summary>
        public const float TRAFFIC_INCREMENT = 0.01f;
        /// <summary>
        /// Per-agent speed offset between 0.0 and 9.9, set in OnStarted.
        /// </summary>
        private float speedwobble;

        private Queue<PathElement> _path;
        private PathModType _type = PathModType.None;
        private bool _delivery = false;

        public ActionFollowPath(Queue<PathElement> path, PathModType type, bool delivery)
        {
            _path = path;
            _type = type;
            _delivery = delivery;
        }

        public override GameAction Clone()
        {
            // Action should never be cloned - so never uninitialized
            Logger.Error("Unexpectedly cloning action follow path - this action was not intended to be used this way");
            // The clone carries a null queue, so it stops with failure on its first update.
            return new ActionFollowPath(null, PathModType.None, false);
        }

        internal override void OnStarted()
        {
            base.OnStarted();
            // id % 100 gives 0 to 99, which is then divided by ten; for example, id 1234 gives 34
            // / 10 = 3.4, added to the configured speed.
            speedwobble = (context.agent.id % 100) / 10.0f;
        }

        internal override void OnUpdate()
        {
            base.OnUpdate();
            if (_path != null && _path.Count > 0) {
                TryFollowPath();
            }
            else {
                // A null queue stops with failure, while a supplied but empty queue stops with
                // success at once.
                bool success = _path != null;
                Stop(success);
                return;
            }
        }

        /// <summary>
        /// Spends this frame's sim time walking. Each whole segment that fits is completed and
        /// dequeued, and the leftover time moves the agent part of the way along the next segment.
        /// </summary>
        private void TryFollowPath()
        {
            if (_path == null) {
                return;
            }

            Grid grid = Game.ctx.board.grid;
            float timeleft = Game.ctx.clock.deltaTimeSim;
            // With zero sim time this frame nothing moves, and the waypoint stays queued.
            if (timeleft == 0f) {
                return;
            }

            WorldPos startpos = agent.data.placement.worldpos;

            float walkspeed = agent.config.navigation.speed + speedwobble;

            while (_path.Count > 0) {
                var element = _path.Peek();
                WorldPos nextpos = grid.GridPosFToWorldPos((GridPosF)element);
                // Segment time is distance over the agent's speed scaled by the waypoint's speed
                // factor; for example, distance 2 at walkval 4 takes 0.5 of sim time.
                float walkval = walkspeed * element.speed;
                float distwalk = startpos.DistanceTo(nextpos);
                float tick = distwalk / walkval;

                // A whole segment fits, so the remaining time carries over to the next waypoint.
                // Long frames can therefore pass several waypoints in one update.
                if (timeleft >= tick) {
                    MarkTraffic(startpos, nextpos);
                    timeleft -= tick;
                    startpos = nextpos;
                    _path.Dequeue();
                    // Reaching the last waypoint snaps the agent's placement to it and ends the
                    // action successfully.
                    if (_path.Count == 0) {
                        FinishNavigation(nextpos);
                    }
                } else {
                    // Partial step: with 0.1 left of a 0.5 segment, lerp is 0.2 and the agent
                    // moves a fifth of the way, while the waypoint stays queued for the next
                    // frame.
                    float lerp = timeleft / tick;
                    var finalpos = WorldPos.Lerp(startpos, nextpos, lerp);
                    MarkTraffic(startpos, finalpos);
                    UpdatePositionAndAnimation(startpos, finalpos);
                    break;
                }
            }

            // Dropping the emptied queue to null sends any later OnUpdate into the stop branch.
            if (_path.Count == 0) {
                _path = null;
            }
        }

        /// <summary>
        /// Picks the animation from the path type, the delivery flag and whether the step moves
        /// right, then moves the peep to the new position. Elevator and residential segments use
        /// the default pose.
        /// </summary>
        private void UpdatePositionAndAnimation(WorldPos startpos, WorldPos finalpos)
        {
            PeepAnim anim = PeepAnim.PeepStandL;
            bool right = finalpos.x > startpos.x;
            switch (_type) {
            case PathModType.None:
                anim = _delivery ? (right ? PeepAnim.PeepWalkF4 : PeepAnim.PeepWalkB4) : (right ? PeepAnim.PeepWalkR : PeepAnim.PeepWalkL);
                break;

            case PathModType.Stairs:
                anim = _delivery ? (right ? PeepAnim.PeepStairsF3 : PeepAnim.PeepStairsB3) : (right ? PeepAnim.PeepStairsR : PeepAnim.PeepStairsL);
                break;

            case PathModType.Escalator:
                anim = right ? PeepAnim.PeepEscalatorR : PeepAnim.PeepEscalatorL;
                break;

            case PathModType.Elevator:
            case PathModType.Residential:
            case PathModType.ElevatorWide:
                anim = PeepAnim.PeepDefault;
                break;

            default:
                Logger.Warning("Unknown path type in navigation: " + _type);
                break;
            }

            agent.components.peep.UpdateWalkingPosition(finalpos, anim);
        }

        /// <summary>
        /// Heat is added only when the step ends in a different grid cell from the one it began in,
        /// and it goes to the cell entered.
        /// </summary>
        private void MarkTraffic(WorldPos start, WorldPos end)
        {
            GridPos pos_a = Game.ctx.board.grid.WorldPosToGridPos(start);
            GridPos pos_b = Game.ctx.board.grid.WorldPosToGridPos(end);
            if (pos_a.x != pos_b.x || pos_a.y != pos_b.y) {
                Game.ctx.board.heatmaps.GetHeatmap(HeatmapType.trafficTodayHeatmap).IncrementValue(pos_b, TRAFFIC_INCREMENT);
            }
        }

        private void FinishNavigation(WorldPos endpos)
        {
            agent.components.placement.MoveWorld(endpos);
            Stop(true);
        }
    }
}
