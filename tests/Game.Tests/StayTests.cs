/*
 * Runs the hotel, service and support-task simulation either through the clock with RunUntil or by
 * wrapping chosen actions in a GameScript with RunAll. Times are given in hours and converted at
 * 60 sim seconds per hour, so RunUntil(24 + 7.2f) stops at 1872 sim seconds, 7:12 on the second
 * day. Most tests find their scenario entities by template and then check cash, room state,
 * support tasks or service takings against the 50000 starting balance that StartTests asserts.
 */
using System.Collections.Generic;
using System.Linq;
using Game.AI.Actions;
using Game.Session.Board;
using Game.Session.Entities;
using Game.Session.Sim;
using Xunit;

namespace Game.Tests
{
    public class StayTests
    {
        /// <summary>
        /// First throws if no entity has the template and returns the first one when several do.
        /// </summary>
        static Entity Find(string template) => Game.ctx.entityman.entities.First(e => e.config.template == template);

        /// <summary>
        /// Wraps the actions in one script for the agent and calls Update at most five times,
        /// stopping early once the script is done, so a longer action is left unfinished without
        /// failing the test.
        /// </summary>
        static void RunAll(Entity agent, params GameAction[] actions)
        {
            var script = new GameScript("test", new ActionContext { agent = agent }, actions);
            for (int i = 0; i < 5 && !script.IsDone; i++)
            {
                script.Update();
            }
        }

        /// <summary>
        /// Steps one frame at a time until the elapsed time reaches hours * 60; for example 12
        /// hours stops at 720 sim seconds.
        /// </summary>
        static void RunUntil(float hours)
        {
            while (Game.ctx.clock.elapsedSimSeconds < hours * 60)
            {
                GameRun.Frames(1);
            }
        }

        [Fact]
        public void GuestStaysTheNightPaysTheRoomAndTheHousekeeperCleansIt()
        {
            GameRun.StartPlaying();
            var guest = Find("guest");
            var room = Find("hotelroom");
            RunUntil(12);
            // By noon of the first day the guest has checked into the room and stands at (13,3).
            Assert.Equal(room.id, guest.data.peep.hotelroomid);
            Assert.Equal(new GridPos(13, 3), guest.data.placement.gridpos);
            RunUntil(24 + 6.9f);
            int cash = Game.ctx.sim.player.cash.amount;
            RunUntil(24 + 7.2f);
            // Between roughly 6:54 and 7:12 on day two the room is paid for, +90, the room turns
            // dirty and exactly one housekeeping task exists, since Single throws on zero or
            // several.
            Assert.Equal(cash + 90, Game.ctx.sim.player.cash.amount);
            Assert.True(room.components.hotelroom.isDirty);
            Assert.Equal(SupportTaskType.Housekeeping, Game.ctx.sim.support.tasks.Single().type);
            RunUntil(24 + 9);
            Assert.True(guest.destroyed);
            // At 9:00 the guest is gone but the room stays dirty until the housekeeper finishes by
            // 11:00, which also empties the task list.
            Assert.True(room.components.hotelroom.isDirty);
            RunUntil(24 + 11);
            Assert.False(room.components.hotelroom.isDirty);
            Assert.Empty(Game.ctx.sim.support.tasks);
        }

        [Fact]
        public void CheckInPrefersCleanRoomsThinksOfDirtyOnesAndFailsWhenNoneIsFree()
        {
            GameRun.StartPlaying();
            var room = Find("hotelroom");
            // The only room is made dirty first, so the guest takes it anyway and logs
            // HotelNoCleanRooms.
            room.components.hotelroom.SetDirty(true);
            var guest = Find("guest");
            guest.components.peep.StartTask("hotel-check-in");
            GameRun.Frames(300);
            Assert.Equal(room.id, guest.data.peep.hotelroomid);
            Assert.Contains(guest.data.peep.log, l => l.thought == PeepThought.HotelNoCleanRooms);

            var second = Game.ctx.board.CreateEntity("guest", new GridPos(12, 0), true);
            // With that room occupied a second guest gets no room, and check-out-or-abort leaves
            // hotelroomid at 0.
            Assert.Null(Game.ctx.sim.hotel.GuestCheckIn(second));
            RunAll(second, new ActionHotelCheckOutOrAbort());
            Assert.Equal(0, second.data.peep.hotelroomid);
        }

        [Fact]
        public void DailyPayChargesEachUnpaidDay()
        {
            GameRun.StartPlaying();
            var guest = Find("guest");
            Game.ctx.sim.hotel.GuestCheckIn(guest);
            // Moving the clock forward two days leaves two unpaid days: the first dirty-room
            // action charges 180, two times 90, and the second finds nothing unpaid.
            Game.ctx.clock.elapsedSimSeconds += 2 * GameClock.SIM_SECONDS_PER_CALENDAR_DAY;
            RunAll(guest, new ActionHotelDirtyRoom());
            Assert.Equal(50180, Game.ctx.sim.player.cash.amount);
            RunAll(guest, new ActionHotelDirtyRoom());
            Assert.Equal(50180, Game.ctx.sim.player.cash.amount);
        }

        [Fact]
        public void AFailedSupportTaskOpensAgain()
        {
            GameRun.StartPlaying();
            var room = Find("hotelroom");
            var keeper = Find("housekeeper");
            room.components.hotelroom.SetDirty(true);
            Assert.Equal(room.id, Game.ctx.sim.support.ClaimTask(keeper));
            // A failed finish puts the task back unclaimed, claimedby 0, and the room remains
            // dirty.
            RunAll(keeper, new ActionFinishTask { success = false });
            var task = Game.ctx.sim.support.tasks.Single();
            Assert.Equal(0, task.claimedby);
            Assert.True(room.components.hotelroom.isDirty);
        }

        [Fact]
        public void VisitsPayThePriceAndShowsChargeTheirTicketOnlyWhileOn()
        {
            GameRun.StartPlaying();
            var visitor = Find("visitor");
            var coffee = Find("coffee");
            var events = Find("eventspace");
            var script = new GameScript("visit", new ActionContext { agent = visitor, targetid = coffee.id }, new[] { new ActionMaybePayForVisit() });
            script.Update();
            // The coffee visit charges 5 and counts one customer for today.
            Assert.Equal(50005, Game.ctx.sim.player.cash.amount);
            Assert.Equal(1, coffee.data.service.today.customers);

            var attend = new ActionContext { agent = visitor, targetid = events.id };
            new GameScript("attend", attend, new[] { new ActionMaybePayForVisit() }).Update();
            // Attending the event space before any performer has notified it charges nothing.
            Assert.Equal(50005, Game.ctx.sim.player.cash.amount);

            var performer = Find("performer");
            performer.components.placement.MoveWorld(Game.ctx.board.grid.GridPosToWorldPos(new GridPos(5, 2)));
            RunAll(performer, new ActionEventspaceNotify());
            new GameScript("attend", attend, new[] { new ActionMaybePayForVisit() }).Update();
            // After the performer, moved to (5,2), notifies the space, attending charges 20, 50025
            // minus 50005, and marks the visitor as attending.
            Assert.Equal(50025, Game.ctx.sim.player.cash.amount);
            Assert.True(visitor.data.peep.eventstate.isAttending);
        }

        [Fact]
        public void ANewDayMovesTheServicesTakingsToYesterday()
        {
            GameRun.StartPlaying();
            var coffee = Find("coffee");
            RunUntil(23.9f);
            var day1 = coffee.data.service.today;
            Assert.True(day1.customers > 0);
            RunUntil(24.1f);
            // The takings captured at 23.9 hours move to yesterday after midnight, and today
            // starts again at zero customers and zero revenue.
            Assert.Equal(day1, coffee.data.service.yesterday);
            Assert.Equal(0, coffee.data.service.today.customers);
            Assert.Equal(0, coffee.data.service.today.revs.amount);
        }

        [Fact]
        public void BuzzIsGrantedOrTakenWithTheConfiguredProbability()
        {
            GameRun.StartPlaying();
            var coffee = Find("coffee");
            var visitor = Find("visitor");
            var player = Game.ctx.sim.player;
            coffee.config.tokens.happybuzzprob = 0f;
            coffee.config.tokens.upsetbuzzprob = 1f;
            coffee.components.tokens.MaybeGenerateBuzz(visitor, true);
            Assert.Equal(0, player.GetTokens(TokenType.Buzz));
            coffee.components.tokens.MaybeGenerateBuzz(visitor, false);
            // With probabilities 0 for happy and 1 for upset, only the unhappy call changes buzz,
            // taking it from 0 to -1.
            Assert.Equal(-1, player.GetTokens(TokenType.Buzz));
            coffee.config.tokens.happybuzzprob = 1f;
            // With the happy probability set to 1, the action grants one buzz and brings the count
            // back to 0.
            new GameScript("buzz", new ActionContext { agent = visitor, targetid = coffee.id }, new[] { new ActionMaybeGenerateBuzz { happy = true } }).Update();
            Assert.Equal(0, player.GetTokens(TokenType.Buzz));
        }
    }
}
