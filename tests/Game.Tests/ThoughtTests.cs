/*
 * Checks how logged thoughts feed a peep's happiness, its office's satisfaction and the HUD
 * feedback. ActionLogThought.AddThought is called directly to inject a thought with a valence, and
 * UI results are found as children of the MainCanvas-tagged object by their instantiated names.
 * The worker is looked up afresh on each use of the Worker property.
 */
using System.Linq;
using Game.AI.Actions;
using Game.Session.Entities;
using Game.Session.Entities.Data;
using Game.UI.Session.Ada;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ThoughtTests
    {
        static Entity Worker => Game.ctx.entityman.entities.First(e => e.config.template == "worker");
        static GameObject Canvas => GameObject.FindGameObjectWithTag("MainCanvas");

        [Fact]
        public void CoffeeGoesWellLunchFailsAndTheOfficeFeelsIt()
        {
            GameRun.StartPlaying();
            // After 810 frames the worker has found coffee and failed to find lunch, and the
            // office satisfaction is expected to equal the worker's happiness of -0.1.
            GameRun.Frames(810);
            var peep = Worker.data.peep;
            var thoughts = peep.log.Select(l => l.thought).ToList();
            Assert.Contains(PeepThought.FindCoffeeOK, thoughts);
            Assert.Contains(PeepThought.FindLunchFail, thoughts);
            Assert.Equal(-0.1f, peep.happiness.current, 3);
            var office = Worker.components.peep.FindWorkplace();
            Assert.Equal(peep.happiness.current, office.data.unit.satvalue.current, 3);
        }

        [Fact]
        public void ANegativeThoughtRaisesAFlyoutThatGoesAway()
        {
            GameRun.StartPlaying();
            ActionLogThought.AddThought(Worker, PeepThought.FindLunchFail, -0.1f);
            var flyout = Canvas.transform.Find("Flyout - Simple(Clone)");
            // A negative thought creates a flyout whose text reads "Unhappy!".
            Assert.Equal("Unhappy!", flyout.Find("Text").GetComponent<TMPro.TMP_Text>().text);
            ActionLogThought.AddThought(Worker, PeepThought.FindCoffeeOK, 0.1f);
            // A positive thought adds no flyout, so the count stays at one until the existing
            // flyout expires within 100 frames and its object is removed.
            Assert.Equal(1, Game.ctx.hud.flyouts.Count);
            GameRun.Frames(100);
            Assert.Equal(0, Game.ctx.hud.flyouts.Count);
            Assert.Null(Canvas.transform.Find("Flyout - Simple(Clone)"));
        }

        [Fact]
        public void TurningUpsetShowsTheHintOnceAndItsButtonOpensAdasReport()
        {
            GameRun.StartPlaying();
            var worker = Worker;
            ActionLogThought.AddThought(worker, PeepThought.FindLunchFail, -0.5f);
            var hint = Canvas.transform.Find("One Time Hint Panel(Clone)").gameObject;
            ActionLogThought.AddThought(worker, PeepThought.FindCoffeeOK, 1f);
            ActionLogThought.AddThought(worker, PeepThought.FindLunchFail, -0.9f);
            // Later swings of mood do not create a second hint panel; Single counts only the
            // canvas's direct children with that name.
            Assert.Single(Canvas.transform.Cast<Transform>(), t => t.name == "One Time Hint Panel(Clone)");

            GameRun.Press(hint, "Button");
            var report = Assert.IsType<AdaReport>(Game.serv.dialogs.Top);
            string text = report.gameObject.transform.Find("Panel/Text").GetComponent<TMPro.TMP_Text>().text;
            Assert.Contains(PeepData.GetLastThought(worker), text);
            // The hint's button opens Ada's report containing the worker's last thought, and the
            // hint is detached from the canvas.
            Assert.Null(hint.transform.parent);
        }

        [Fact]
        public void ForceHappyTurnsEveryThoughtGood()
        {
            GameRun.StartPlaying();
            Game.serv.globals.settings.cheats.forcehappy = true;
            ActionLogThought.AddThought(Worker, PeepThought.FindLunchFail, -0.5f);
            // With forcehappy on, a negative thought is stored with valence 1 and raises no
            // flyout.
            Assert.Equal(1f, Worker.data.peep.log.Last().valence);
            Assert.Equal(0, Game.ctx.hud.flyouts.Count);
        }

        [Fact]
        public void ReadingTheLastThoughtLeavesTheLogOldestFirst()
        {
            GameRun.StartPlaying();
            var worker = Worker;
            // The log is filled to LOGSIZE with alternating thoughts one frame apart, so each
            // entry gets a later timestamp.
            for (int i = 0; i < PeepData.LOGSIZE; i++)
            {
                ActionLogThought.AddThought(worker, i % 2 == 0 ? PeepThought.FindLunchFail : PeepThought.FindCoffeeOK, i % 2 == 0 ? -0.1f : 0.1f);
                GameRun.Frames(1);
            }
            PeepData.GetLastThought(worker);
            ActionLogThought.AddThought(worker, PeepThought.FindCoffeeOK, 0.1f);
            var times = worker.data.peep.log.Select(l => l.timestamp).ToList();
            // Reading the last thought and then adding one past LOGSIZE must still leave the log
            // ordered oldest first.
            Assert.Equal(times.OrderBy(t => t), times);
        }
    }
}
