/*
 * Exercises pathfinding and the action scripts it produces for peeps. Tests start a named task on
 * a peep, step frames, and then inspect the peep's script, its grid position, its sprite or the
 * traffic heatmap. The expected action lists pin the exact sequence that navigation expands into
 * for each route, so adding, removing or reordering an action in that expansion changes them.
 */
using System.Linq;
using Game.AI.Actions;
using Game.Session.Board;
using Game.Session.Entities;
using Xunit;

namespace Game.Tests
{
    public class WalkTests
    {
        static Entity Peep(string template) => Game.ctx.entityman.entities.First(e => e.config.template == template);

        /// <summary>
        /// Three frames are expected to be enough for ActionNavigate to add the per-leg actions;
        /// the returned names still include ActionNavigate itself.
        /// </summary>
        static string[] RunTaskUntilRouted(Entity peep, string task)
        {
            peep.components.peep.StartTask(task);
            GameRun.Frames(3);
            return peep.components.peep.script.actions.Select(a => a.GetType().Name).ToArray();
        }

        [Fact]
        public void WorkerWalksUpTheStairsToTheOfficeAtNine()
        {
            GameRun.StartPlaying();
            var worker = Peep("worker");
            var office = worker.components.peep.FindWorkplace();
            Assert.Equal("office", office.config.template);
            // Waits at most 900 frames for the worker to reach row 1 and checks it is still in
            // go-to-work, then allows 300 more frames to reach (15,1) and finish without failing.
            for (int i = 0; i < 900 && worker.data.placement.gridpos.y != 1; i++)
            {
                GameRun.Frames(1);
            }
            Assert.Equal("go-to-work", worker.components.peep.script.task);
            GameRun.Frames(300);
            Assert.Equal(new GridPos(15, 1), worker.data.placement.gridpos);
            Assert.True(worker.components.peep.script.IsDone);
            Assert.False(worker.components.peep.script.failed);
        }

        [Fact]
        public void SearchTakesTheCheapestConnectorAndFailsWhereNoFloorLeads()
        {
            GameRun.StartPlaying();
            var nav = Game.ctx.board.nav;
            var result = nav.FindPath(new GridPos(1, 0), new GridPos(15, 1));
            Assert.Equal(NavResult.Status.SUCCESS, result.status);
            var connectors = result.path.Where(l => l.conn != null).Select(l => Game.ctx.entityman.Find(l.conn.eid).config.template);
            // The path from (1,0) to (15,1) uses the stairs as its only connector, and its last
            // leg ends on the target cell.
            Assert.Equal(new[] { "stairs" }, connectors);
            Assert.Equal(new GridPos(15, 1), result.path.Last().target);

            // No route reaches (5,4), so the search reports FAILURE.
            Assert.Equal(NavResult.Status.FAILURE, nav.FindPath(new GridPos(1, 0), new GridPos(5, 4)).status);
        }

        [Fact]
        public void NavigationMakesTheActionsOfEachKindOfConnector()
        {
            GameRun.StartPlaying();
            Assert.Equal(new[] { "ActionNavigate", "ActionFollowPath", "ActionCheckBrokenPathElement", "ActionFollowPath", "ActionFollowPath", "ActionFollowPath", "ActionDebugText" },
                RunTaskUntilRouted(Peep("worker"), "go-to-work"));
            Assert.Equal(new[] { "ActionNavigate", "ActionFollowPath", "ActionFollowPath", "ActionSetAnimation", "ActionWaitForElevator", "ActionPause", "ActionChangeVisibility", "ActionPause",
                    "ActionFollowPath", "ActionWaitForElevator", "ActionPause", "ActionChangeVisibility", "ActionFollowPath", "ActionFollowPath", "ActionHotelCheckIn" },
                RunTaskUntilRouted(Peep("guest"), "hotel-check-in"));
            var resident = RunTaskUntilRouted(Peep("resident"), "go-home");
            // Only the last six actions of the resident's route are compared, since the earlier
            // part of its list is not pinned.
            Assert.Equal(new[] { "ActionCheckBrokenPathElement", "ActionChangeVisibility", "ActionFollowPath", "ActionChangeVisibility", "ActionFollowPath", "ActionFollowPath" },
                resident.Skip(resident.Length - 6));
        }

        [Fact]
        public void ElevatorRidersAreHiddenUntilTheyGetOff()
        {
            GameRun.StartPlaying();
            var guest = Peep("guest");
            guest.components.peep.StartTask("hotel-check-in");
            bool hidden = false;
            for (int i = 0; i < 600 && !guest.components.peep.script.IsDone; i++)
            {
                GameRun.Frames(1);
                // Visibility is sampled every frame, so the test catches the guest being hidden at
                // any point during the trip.
                hidden |= !guest.components.sprite.visible;
            }
            Assert.True(hidden);
            Assert.True(guest.components.sprite.visible);
            // At the end the guest is visible again and on row 3.
            Assert.Equal(3, guest.data.placement.gridpos.y);
        }

        [Fact]
        public void DeliveryWalkPushesTheCartAndCountsTrafficOnTheCellsCrossed()
        {
            GameRun.StartPlaying();
            var delivery = Peep("delivery");
            delivery.components.peep.StartTask("deliver");
            GameRun.Frames(10);
            // Ten frames into the delivery, the sprite already plays the PeepWalkB4 animation.
            Assert.Equal("PeepWalkB4", delivery.components.sprite.anim.anim.img);
            GameRun.Frames(140);
            Assert.Equal(new GridPos(15, 1), delivery.data.placement.gridpos);
            var traffic = Game.ctx.board.heatmaps.GetHeatmap(HeatmapType.trafficTodayHeatmap);
            Assert.Equal(0.01f, traffic.GetValue(new GridPos(12, 0)), 4);
            Assert.Equal(0.01f, traffic.GetValue(new GridPos(14, 1)), 4);
            // Crossed cells such as (12,0) and (14,1) gain 0.01 of traffic, while (5,0), off the
            // route, stays at 0.
            Assert.Equal(0f, traffic.GetValue(new GridPos(5, 0)));
        }

        [Fact]
        public void ABrokenConnectorFailsTheTaskAndRunsItsFailureActions()
        {
            GameRun.StartPlaying();
            // Marking the entity at (10,0) broken makes go-to-work fail: only its failure action,
            // ActionDebugText, remains and is already stopped, and the worker never leaves row 0.
            Game.ctx.board.grid.FindEntityOrNull(new GridPos(10, 0)).data.placement.broken = true;
            var worker = Peep("worker");
            worker.components.peep.StartTask("go-to-work");
            GameRun.Frames(200);
            var script = worker.components.peep.script;
            Assert.True(script.IsDone);
            Assert.True(script.failed);
            var failure = Assert.IsType<ActionDebugText>(Assert.Single(script.actions));
            Assert.Equal("could not get to work", failure.text);
            Assert.True(failure.IsStopped);
            Assert.Equal(0, worker.data.placement.gridpos.y);
        }

        [Fact]
        public void TheScheduleDoesNotStartATaskOnABusyPeep()
        {
            GameRun.StartPlaying();
            var worker = Peep("worker");
            // Setting the clock to 8:59, 539 sim seconds, and then starting go-home checks that
            // reaching nine o'clock does not replace a task the worker is already running.
            Game.ctx.clock.elapsedSimSeconds = 8 * 60 + 59;
            GameRun.Frames(1);
            worker.components.peep.StartTask("go-home");
            GameRun.Frames(10);
            Assert.Equal("go-home", worker.components.peep.script.task);
            Assert.False(worker.components.peep.script.IsDone);
        }
    }
}
