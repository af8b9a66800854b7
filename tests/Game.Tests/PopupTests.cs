/*
 * Drives the dialog stack and the keyboard routing through GameRun, which starts the game,
 * advances frames and presses UI buttons, and through the Game.serv.dialogs and Game.serv.keyboard
 * services. Each test begins with GameRun.Start, which leaves the scenario intro popup on top, and
 * later steps rely on that starting stack. Two nested helper classes let the tests observe the
 * services: a popup that counts its activations and a keyboard handler built inline.
 */
using System.Collections.Generic;
using Game.Services.Input;
using Game.UI.Popups;
using Game.UI.Session.Quests;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PopupTests
    {
        [Fact]
        public void IntroPausesTheClockAndContinueOpensTheQuestWithTheClockRunning()
        {
            GameRun.Start();
            var intro = Game.serv.dialogs.Top;
            Assert.IsType<ScenarioIntroPopup>(intro);
            float before = Game.ctx.clock.elapsedSimSeconds;
            GameRun.Frames(100);
            // The value must be exactly equal after 100 frames, so the intro stops the clock
            // entirely rather than slowing it.
            Assert.Equal(before, Game.ctx.clock.elapsedSimSeconds);

            GameRun.Press(intro.gameObject, "Panel/Button");
            var quest = Assert.IsType<QuestPopup>(Game.serv.dialogs.Top);
            Assert.Equal("first-tenants", quest.quest.id);
            // Unity's overloaded equality makes a destroyed GameObject compare as null, so this
            // checks that pressing the button destroyed the intro.
            Assert.Null(intro.gameObject);
            GameRun.Frames(10);
            // The clock advancing again shows that the pause taken for the intro is released once
            // the intro is replaced by the quest popup.
            Assert.True(Game.ctx.clock.elapsedSimSeconds > before);
        }

        /// <summary>
        /// Counts OnActivated and OnDeactivated calls and returns true for _showUnderAnother, so it
        /// stays visible when another popup covers it; its GameObject hooks only create a bare
        /// object.
        /// </summary>
        class UnderPopup : BasePopup
        {
            public int activations, deactivations;
            protected override bool _showUnderAnother => true;
            protected override GameObject CreateAndAttachGameObject() => new GameObject("under");
            protected override void InitializeGameObject() { }
            protected override void ReleaseGameObject() { }
            public override void OnActivated() => activations++;
            public override void OnDeactivated() => deactivations++;
        }

        [Fact]
        public void OnlyTheTopPopupIsActiveAndPopupsShowUnderAnotherOnlyWhenTheySaySo()
        {
            GameRun.Start();
            var dialogs = Game.serv.dialogs;
            var intro = dialogs.Top;
            var under = new UnderPopup();
            dialogs.AddPopup(under);
            // Pushing a popup hides the previous top, and the new top is activated exactly once.
            Assert.False(intro.gameObject.activeSelf);
            Assert.Equal(1, under.activations);

            bool ok = false;
            OkCancelPopup.Show("sure?", () => ok = true, null);
            var okcancel = dialogs.Top;
            // The popup below stays active because it returns true for _showUnderAnother, but it
            // still receives one deactivation when it loses the top.
            Assert.True(under.gameObject.activeSelf);
            Assert.Equal(1, under.deactivations);

            // Removing a popup that is not on top leaves the top unchanged and triggers no extra
            // activation of any popup.
            dialogs.RemovePopup(intro);
            Assert.Same(okcancel, dialogs.Top);
            Assert.Equal(1, under.activations);

            // Ok runs the confirm callback and pops the dialog, so the popup below becomes top
            // again and gets its second activation.
            GameRun.Press(okcancel.gameObject, "Panel/Ok Button");
            Assert.True(ok);
            Assert.Same(under, dialogs.Top);
            Assert.Equal(2, under.activations);
        }

        class Handler : IKeyboardHandler
        {
            public KeyboardHandler keys;
            public KeyboardHandler GetKeyHandler() => keys;
        }

        [Fact]
        public void KeysStopFallingThroughAtAHandlerThatSaysNever()
        {
            GameRun.Start();
            var ran = new List<string>();
            // Each handler binds Space to appending its own name to ran, so ran records the order
            // in which handlers received the key.
            Handler Make(string name, KeyboardHandler.Priority priority, KeyboardHandler.Fallthrough fallthrough) => new Handler {
                keys = new BasicKeyboardHandler(priority, new List<KeyInput> {
                    new KeyInput(KeyCode.Space, () => ran.Add(name), KeyInput.PressType.Pressed) }, fallthrough) };
            var keyboard = Game.serv.keyboard;
            keyboard.PushHandler(Make("modal", KeyboardHandler.Priority.HighestModalDialog, KeyboardHandler.Fallthrough.Never));
            keyboard.PushHandler(Make("dialog", KeyboardHandler.Priority.Dialog, KeyboardHandler.Fallthrough.Always));
            var top = Make("top", KeyboardHandler.Priority.HighestModalDialog, KeyboardHandler.Fallthrough.Always);
            keyboard.PushHandler(top);

            Input.PressKey(KeyCode.Space);
            GameRun.Frames(1);
            // Only top and modal fire: dialog, although pushed after modal, is ordered after it,
            // and modal's Fallthrough.Never stops the key before dialog is reached.
            Assert.Equal(new[] { "top", "modal" }, ran);

            ((BasicKeyboardHandler)top.keys).Reset();
            Input.PressKey(KeyCode.Space);
            GameRun.Frames(1);
            Assert.Equal(new[] { "top", "modal", "modal" }, ran);
        }
    }
}
