/*
 * Checks the state of the game after startup and the core services the other tests build on:
 * scenario entities and their placement, components chosen by entity templates, grid registration
 * and removal, the pausable clock, positioned sound emitters and localized text. Some tests use
 * GameRun.StartPlaying and others GameRun.Start, which leaves the scenario intro popup on top.
 * Entities are found through the grid, through the entity manager, or by name in the scene.
 */
using System.Linq;
using Game.Services;
using Game.Session.Assets;
using Game.Session.Board;
using Game.Session.Sim;
using MideTra.Math;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void GameStartsWithTheScenarioBuildingPlacedOnTheGrid()
        {
            GameRun.StartPlaying();
            GameRun.Frames(10);
            var ctx = Game.ctx;
            Assert.True(ctx.Initialized);
            Assert.Equal(50000, ctx.sim.player.cash.amount);
            // The starting scenario holds exactly 54 entities, so adding or removing any scenario
            // entity changes this count.
            Assert.Equal(54, ctx.entityman.entities.Count());

            // Cell (14,1) returns the office whose placement is at (12,1), so FindEntityOrNull
            // answers for every cell an entity covers and not only for its placement cell.
            var office = ctx.board.grid.FindEntityOrNull(new GridPos(14, 1));
            Assert.Equal("office", office.config.template);
            Assert.Equal(new GridPos(12, 1), office.data.placement.gridpos);
            Assert.Equal(new Vector3(120, 20, 50), office.go.transform.localPosition);
            Assert.Equal("HDComMaterial", office.go.GetComponent<Renderer>().material.name);
            Assert.True(office.components.sprite.anim.isValid);
            Assert.True(ctx.board.grid.FindGridCellOrNull(new GridPos(23, 3)).hasWall);
            Assert.False(ctx.board.grid.FindGridCellOrNull(new GridPos(23, 4)).hasWall);
            // StayTests treats 60 sim seconds as one hour, so more than 8 * 60 means the scenario
            // clock already stands past eight o'clock after startup.
            Assert.True(ctx.clock.elapsedSimSeconds > 8 * 60);
        }

        [Fact]
        public void TemplatesGiveTheComponentsAndDataTheirConfigsAskFor()
        {
            GameRun.Start();
            var ctx = Game.ctx;
            // Each template gets only the components and data its config asks for: an empty office
            // has a unit but no peep, and a worker has the reverse.
            var empty = ctx.entityman.CreateByName("empty-office");
            Assert.NotNull(empty.components.emptyspace);
            Assert.NotNull(empty.components.unit);
            Assert.Null(empty.components.peep);
            Assert.Equal("Empty Office Space", empty.data.unit.instance.name);
            Assert.Null(empty.data.peep);

            var worker = ctx.entityman.CreateByName("worker");
            Assert.NotNull(worker.components.peep);
            Assert.NotNull(worker.data.peep);
            Assert.Null(worker.components.unit);
        }

        [Fact]
        public void PlacementRegistersUnitsAndFloorsAndRemovingClearsThem()
        {
            GameRun.Start();
            var board = Game.ctx.board;
            var grid = board.grid;
            // A grid position converted to a world position and back comes out unchanged, and a
            // world point just short of the next column, 39.9, still maps to column 3.
            Assert.Equal(new GridPos(3, 2), grid.WorldPosToGridPos(grid.GridPosToWorldPos(new GridPos(3, 2))));
            Assert.Equal(new GridPos(3, 2), grid.WorldPosToGridPos(new WorldPos(39.9f, 40f)));

            var unit = board.CreateEntity("empty-office", new GridPos(18, 4), true);
            // A unit placed at column 18 records its id in cell 21 but not in cell 22, so it
            // covers columns 18 through 21.
            Assert.Equal(unit.id, grid.FindGridCellOrNull(new GridPos(21, 4)).unitId);
            Assert.False(grid.FindGridCellOrNull(new GridPos(22, 4)).hasUnit);
            var floor = board.CreateEntity("floor", new GridPos(0, 4), true);
            // A floor entity records its id as the cell's wallId rather than its unitId.
            Assert.Equal(floor.id, grid.FindGridCellOrNull(new GridPos(3, 4)).wallId);

            board.DestroyEntity(unit, true, "test");
            Assert.False(grid.FindGridCellOrNull(new GridPos(18, 4)).hasUnit);
            Assert.True(unit.destroyed);
            // After destruction the unit's cells are cleared, it is flagged destroyed, and the
            // entity manager no longer returns it by id.
            Assert.Null(Game.ctx.entityman.Find(unit.id));
        }

        [Fact]
        public void PausedClockStopsUntilEveryRequesterUnpauses()
        {
            GameRun.StartPlaying();
            var clock = Game.ctx.clock;
            // The clock counts each pausing object separately, so it stays stopped until both a
            // and b have unpaused.
            object a = new object(), b = new object();
            clock.Pause(a);
            clock.Pause(b);
            float before = clock.elapsedSimSeconds;
            GameRun.Frames(5);
            Assert.Equal(before, clock.elapsedSimSeconds);
            clock.Unpause(a);
            GameRun.Frames(5);
            Assert.Equal(before, clock.elapsedSimSeconds);
            clock.Unpause(b);
            GameRun.Frames(3);
            // Once running again, three frames advance the clock by 3 * FRAME * speed.
            Assert.Equal(before + 3 * GameRun.FRAME * clock.speed, clock.elapsedSimSeconds, 3);
        }

        [Fact]
        public void SoundEmittersMoveUnderUnitsNearTheCameraAndTheRestAreMuted()
        {
            GameRun.Start();
            GameRun.Frames(1);
            var hotel = GameObject.Find("Audio/Effects/hotel");
            var coffee = GameObject.Find("Audio/Effects/coffee");
            Assert.Equal(new Vector3(135, 70, 0), hotel.transform.localPosition);
            Assert.False(hotel.GetComponent<TenantRandomizer>().muted);
            // After one frame the hotel emitter sits at its shown position and plays, while the
            // coffee emitter is muted.
            Assert.True(coffee.GetComponent<TenantRandomizer>().muted);
        }

        [Fact]
        public void LocFillsArgumentsAndPicksPluralForms()
        {
            GameRun.Start();
            Assert.Equal("1 minute", Loc.TimeSpanMinutes(1f));
            Assert.Equal("5 minutes", Loc.TimeSpanMinutes(5f));
            Assert.Equal("2h 5m", Loc.TimeSpanMinutes(125f));
            Assert.Equal("$1,250", Loc.Money((Money)1250));
            // A key with no translation is returned unchanged.
            Assert.Equal("no.such.key", Loc.Get("no.such.key"));
        }
    }
}
