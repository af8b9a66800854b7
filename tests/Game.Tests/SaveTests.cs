/*
 * Works the save and load popup the way a player does: F5 opens it for saving and F9 for loading,
 * buttons are pressed by their paths in the UI hierarchy, and results are checked both on disk
 * under persistentDataPath/Saves and in the game state after loading. Each save is expected to
 * write a .save file and a .png screenshot with the same name. The two helpers leave the popup in
 * a known state, with a name typed or the first saved slot selected, before the tests press the
 * final button. Renaming a child object in the popup breaks these lookups.
 */
using System.IO;
using Game.Session.Board;
using Game.Session.Sim;
using Game.UI.Popups;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SaveTests
    {
        /// <summary>
        /// Dereferences dialogs.Top, so it throws when no popup is open; tests that expect an empty
        /// stack read dialogs.Top directly instead.
        /// </summary>
        static GameObject Top => Game.serv.dialogs.Top.gameObject;
        static string SavePath(string name, string ext) => Path.Combine(Application.persistentDataPath, "Saves", name + ext);

        // F5, the name typed into the new save slot, then Save
        static void SaveAs(string name)
        {
            Input.PressKey(KeyCode.F5);
            GameRun.Frames(1);
            // The slot is an instantiated panel, which is why its name carries the "(Clone)"
            // suffix; the name is set in its input field before the slot and then the save button
            // are pressed.
            var slot = Top.transform.Find("Panel/Body/Saves List/New Save Panel(Clone)").gameObject;
            slot.transform.Find("Text/InputField").GetComponent<InputField>().text = name;
            GameRun.Press(slot, ".");
            GameRun.Press(Top, "Panel/Buttons/Load Save Button");
        }

        // F9, then the first saved game's slot
        static void OpenLoadAndSelectFirst()
        {
            Input.PressKey(KeyCode.F9);
            GameRun.Frames(1);
            GameRun.Press(Top, "Panel/Body/Saves List/Save File Panel(Clone)");
        }

        [Fact]
        public void SavedGameComesBackThroughTheLoadPopupAfterTheGameChanged()
        {
            GameRun.StartPlaying();
            GameRun.Frames(30);
            var ctx = Game.ctx;
            // Marks a heatmap cell before saving so the load can be checked to restore heatmap
            // data as well as entities.
            ctx.board.heatmaps.GetHeatmap(HeatmapType.trafficTodayHeatmap).IncrementValue(new GridPos(3, 0), 0.5f);
            float clock = ctx.clock.elapsedSimSeconds;
            SaveAs("first");
            GameRun.Frames(1);
            // These checks run one frame after the save button, so the files are expected to be
            // written and the popup closed by then.
            Assert.True(File.Exists(SavePath("first", ".save")));
            Assert.True(File.Exists(SavePath("first", ".png")));
            Assert.Null(Game.serv.dialogs.Top);

            // Spending money and destroying the office after the save change the state, so the
            // assertions below can only pass if loading undoes both.
            ctx.sim.player.Spend((Money)1000);
            var office = ctx.board.grid.FindEntityOrNull(new GridPos(12, 1));
            ctx.board.DestroyEntity(office, true, "test");
            GameRun.Frames(30);

            OpenLoadAndSelectFirst();
            GameRun.Press(Top, "Panel/Buttons/Load Save Button");
            // Loading installs a new context rather than changing the old one, so a ctx captured
            // before the load must not be used afterwards.
            Assert.NotSame(ctx, Game.ctx);
            Assert.Equal(50000, Game.ctx.sim.player.cash.amount);
            // The saved time can be slightly later than the value read before SaveAs, because
            // frames pass while saving; 1.5 seconds bounds that.
            Assert.InRange(Game.ctx.clock.elapsedSimSeconds, clock, clock + 1.5f);
            // The office is looked up through cell (14,1), which it covers, and must come back
            // with the same id and position it had before it was destroyed.
            var loaded = Game.ctx.board.grid.FindEntityOrNull(new GridPos(14, 1));
            Assert.Equal(office.id, loaded.id);
            Assert.Equal(new Vector3(120, 20, 50), loaded.go.transform.localPosition);
            Assert.Equal(0.5f, Game.ctx.board.heatmaps.GetHeatmap(HeatmapType.trafficTodayHeatmap).GetValue(new GridPos(3, 0)));
            Assert.Null(Game.serv.dialogs.Top);
        }

        [Fact]
        public void SavingOverAnExistingGameAsksFirstAndAnEmptyNameSavesUnderThePlaceholder()
        {
            GameRun.StartPlaying();
            // An empty name is expected to save under the file name "Untitled".
            SaveAs("");
            GameRun.Frames(1);
            Assert.True(File.Exists(SavePath("Untitled", ".save")));

            Game.ctx.sim.player.Spend((Money)1000);
            SaveAs("Untitled");
            Assert.IsType<OkCancelPopup>(Game.serv.dialogs.Top);
            // The overwrite waits for confirmation: until Ok, the file still lacks the new
            // balance, 50000 minus 1000 = 49000.
            Assert.DoesNotContain("\"amount\":49000", File.ReadAllText(SavePath("Untitled", ".save")));
            GameRun.Press(Top, "Panel/Ok Button");
            Assert.Contains("\"amount\":49000", File.ReadAllText(SavePath("Untitled", ".save")));
        }

        [Fact]
        public void DeletingASaveRemovesBothFilesAndRefreshesTheList()
        {
            GameRun.StartPlaying();
            SaveAs("gone");
            GameRun.Frames(1);
            OpenLoadAndSelectFirst();
            var popup = Game.serv.dialogs.Top;
            GameRun.Press(Top, "Panel/Buttons/Delete Button");
            GameRun.Press(Top, "Panel/Ok Button");
            Assert.False(File.Exists(SavePath("gone", ".save")));
            Assert.False(File.Exists(SavePath("gone", ".png")));
            // The popup after deletion is a new SaveLoadPopup instance whose list no longer shows
            // any saved-file slot.
            Assert.NotSame(popup, Game.serv.dialogs.Top);
            Assert.IsType<SaveLoadPopup>(Game.serv.dialogs.Top);
            Assert.Null(Top.transform.Find("Panel/Body/Saves List/Save File Panel(Clone)"));
        }

        [Fact]
        public void AMissingScreenshotHidesThePreview()
        {
            GameRun.StartPlaying();
            SaveAs("shot");
            GameRun.Frames(1);
            OpenLoadAndSelectFirst();
            var preview = Top.transform.Find("Panel/Preview Window/Image").GetComponent<RawImage>();
            Assert.Equal(400, preview.texture.width);
            // The load popup is closed first so that the next F9 builds a fresh preview after the
            // screenshot is gone.
            Game.serv.dialogs.RemoveTopPopup();

            File.Delete(SavePath("shot", ".png"));
            OpenLoadAndSelectFirst();
            preview = Top.transform.Find("Panel/Preview Window/Image").GetComponent<RawImage>();
            Assert.Null(preview.texture);
            // With no screenshot the preview has no texture, and its alpha of 0 hides the image.
            Assert.Equal(0f, preview.color.a);
        }

        [Fact]
        public void SavingOverAGameWithoutScreenshotAfterPreviewingTheNewSlotStillWritesOne()
        {
            GameRun.StartPlaying();
            SaveAs("old");
            GameRun.Frames(1);
            File.Delete(SavePath("old", ".png"));
            Input.PressKey(KeyCode.F5);
            GameRun.Frames(1);
            // Selecting the new slot and then the existing slot whose screenshot was deleted, then
            // saving and confirming, must still produce a new .png.
            GameRun.Press(Top, "Panel/Body/Saves List/New Save Panel(Clone)");
            GameRun.Press(Top, "Panel/Body/Saves List/Save File Panel(Clone)");
            GameRun.Press(Top, "Panel/Buttons/Load Save Button");
            GameRun.Press(Top, "Panel/Ok Button");
            Assert.True(File.Exists(SavePath("old", ".png")));
        }
    }
}
