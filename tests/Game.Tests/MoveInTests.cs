/*
 * Runs the move-in flow end to end on the loaded scene: each test starts a fresh game with
 * GameRun.StartPlaying, then drives it through world clicks and button presses. After that, it
 * checks the simulation's cash, tokens, saved ad status and grid entities. The helpers find
 * dialogs as cloned children of the canvas tagged MainCanvas, so a dialog that has closed shows up
 * as null. Offices go through an ad and a waiting period before candidates appear. Apartments list
 * their residents at once, and relocation is checked through its config rules without any UI.
 */
using System.Linq;
using Game.Session.Board;
using Game.Session.Sim;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MoveInTests
    {
        static Transform Canvas => GameObject.FindGameObjectWithTag("MainCanvas").transform;
        /// <summary>
        /// Returns null when no child of that name exists, which the tests use to assert that a
        /// dialog has closed.
        /// </summary>
        static GameObject Dialog(string name) => Canvas.Find(name)?.gameObject;
        /// <summary>
        /// Entries are the ordered children of the list's Contents; an index past the last entry
        /// throws rather than giving null.
        /// </summary>
        static GameObject Entry(GameObject dialog, int i) => dialog.transform.Find("Scroll View/Contents").GetChild(i).gameObject;
        static string Text(GameObject go, string path) => go.transform.Find(path).GetComponent<TMPro.TMP_Text>().text;
        static MoveInsEntryStatus Status(string id) => Game.ctx.sim.moveins.FindSavedStatus(id);

        // clicks the empty office, advertises it and waits for the candidates
        static GameObject AdvertiseOffice()
        {
            GameRun.Click(25, 25);
            int cash = Game.ctx.sim.player.cash.amount;
            GameRun.Press(Entry(Dialog("Ad Dialog(Clone)"), 0), ".");
            // Placing the first ad takes exactly 500 from the cash read just before the press.
            Assert.Equal(cash - 500, Game.ctx.sim.player.cash.amount);
            // 370 frames of 1/30 s each come to about 12.3 s of game time, which the tests rely on
            // for the candidates to arrive.
            GameRun.Frames(370);
            // Pressing the same entry again once candidates are ready opens the Move In dialog,
            // which is returned.
            GameRun.Press(Entry(Dialog("Ad Dialog(Clone)"), 0), ".");
            return Dialog("Move In Dialog(Clone)");
        }

        [Fact]
        public void AnAdvertisedOfficeGetsTheChosenTenantAtItsRent()
        {
            GameRun.StartPlaying();
            var tenants = AdvertiseOffice();
            Assert.Null(Dialog("Ad Dialog(Clone)"));
            // Cash is read after the ad was paid, so the later check sees only the move-in cost.
            int cash = Game.ctx.sim.player.cash.amount;
            var first = Entry(tenants, 0);
            string name = Text(first, "Name"), pays = Text(first, "Cost");
            // The first press opens the entry's explanation, and the second presses its Select
            // button.
            GameRun.Press(first, ".");
            GameRun.Press(first, "Explanation/Contents/Select");

            // Grid cell (2,1) is the office clicked at world point (25, 25); after the move-in it
            // holds the chosen law office.
            var tenant = Game.ctx.board.grid.FindEntityOrNull(new GridPos(2, 1));
            Assert.Equal("law-office", tenant.config.template);
            Assert.Equal(name, tenant.data.unit.instance.name);
            Assert.Equal("Pays " + global::Game.Services.Loc.Money(tenant.data.unit.rent), pays);
            Assert.InRange(tenant.data.unit.rent.amount, 300, 340);
            Assert.Equal(cash - 1000, Game.ctx.sim.player.cash.amount);
            // Checks that the empty-office entity was replaced and not kept beside the new tenant.
            Assert.DoesNotContain(Game.ctx.entityman.entities, e => e.config.template == "empty-office");
            Assert.Null(Dialog("Move In Dialog(Clone)"));
            Assert.True(Status("office.classified").IsNotAdvertising);
        }

        [Fact]
        public void AdsNeedTheirRequirementsAndTheCashAndSelectingAgainHidesTheDialog()
        {
            GameRun.StartPlaying();
            var moveins = Game.ctx.sim.moveins;
            // The magazine ad fails its requirements until 3 Buzz tokens are added.
            Assert.Equal(MoveInsManager.CanStartAdvertisingResult.FailedRequirements, moveins.CanStartAdvertising("office.magazine"));
            Game.ctx.sim.player.AddTokens(TokenType.Buzz, 3);
            Assert.Equal(MoveInsManager.CanStartAdvertisingResult.Success, moveins.CanStartAdvertising("office.magazine"));

            // With 100 in cash, below the 500 ad price, the first entry's text is shown in the
            // grey colour and pressing it neither starts an ad nor charges anything.
            Game.ctx.sim.player.SetCash((Money)100);
            GameRun.Click(25, 25);
            var ads = Dialog("Ad Dialog(Clone)");
            Assert.Contains("B0B0B0FF", Text(Entry(ads, 0), "TextWide"));
            GameRun.Press(Entry(ads, 0), ".");
            Assert.True(Status("office.classified").IsNotAdvertising);
            Assert.Equal(100, Game.ctx.sim.player.cash.amount);

            // Clicking the office again while its ad dialog is open closes the dialog rather than
            // opening a second one.
            GameRun.Click(25, 25);
            Assert.Null(Dialog("Ad Dialog(Clone)"));
        }

        [Fact]
        public void DeclineDropsTheCandidatesAndBackKeepsThem()
        {
            GameRun.StartPlaying();
            var tenants = AdvertiseOffice();
            // Back returns to the ad dialog with the 3 candidates kept, while Decline afterwards
            // empties the candidate list and restores the ad offer.
            GameRun.Press(tenants, "Back Button");
            var ads = Dialog("Ad Dialog(Clone)");
            Assert.Equal("3 candidates are ready", Text(Entry(ads, 0), "TextWide"));

            GameRun.Press(Entry(ads, 0), ".");
            GameRun.Press(Dialog("Move In Dialog(Clone)"), "Decline Button");
            Assert.True(Status("office.classified").IsNotAdvertising);
            Assert.Empty(Status("office.classified").candidates);
            Assert.Equal("Place an ad for $500", Text(Entry(Dialog("Ad Dialog(Clone)"), 0), "TextWide"));
        }

        [Fact]
        public void ATenantThatDoesNotFitCannotMoveIn()
        {
            GameRun.StartPlaying();
            var big = Entry(AdvertiseOffice(), 2);
            // The description is wrapped in grey colour tags, so they are stripped before
            // comparing the text.
            Assert.Equal("Can't move in here", Text(big, "Description").Replace("<color=#B0B0B0FF>", "").Replace("</color>", ""));
            GameRun.Press(big, ".");
            Assert.False(big.transform.Find("Explanation/Contents/Select").gameObject.activeSelf);
            var unit = Status("office.classified").candidates[2];
            var space = Game.ctx.board.grid.FindEntityOrNull(new GridPos(2, 1));
            // Calling PerformMoveIn directly, without the hidden Select button, still refuses the
            // candidate at index 2: it returns null and the empty office stays.
            Assert.Null(Game.ctx.sim.moveins.PerformMoveIn(null, "office.classified", unit, space));
            Assert.Equal("empty-office", Game.ctx.board.grid.FindEntityOrNull(new GridPos(2, 1)).config.template);
        }

        [Fact]
        public void AnEmptyApartmentListsItsResidentsAtOnce()
        {
            GameRun.StartPlaying();
            // An apartment opens its resident list at once, without an ad or a wait, and has no
            // Decline button.
            GameRun.Click(115, 45);
            var tenants = Dialog("Move In Dialog Residential(Clone)");
            Assert.Equal("Residents for the Empty Apartment", Text(tenants, "Title"));
            Assert.False(tenants.transform.Find("Decline Button").gameObject.activeSelf);
            Assert.True(tenants.transform.Find("Images/Residential").gameObject.activeSelf);
            Assert.Equal(new[] { "Condo", "Loft" }, Enumerable.Range(0, 2).Select(i => Text(Entry(tenants, i), "Name")));
            GameRun.Press(Entry(tenants, 1), ".");
            GameRun.Press(Entry(tenants, 1), "Explanation/Contents/Select");
            // Choosing Loft at index 1 puts a loft entity in the apartment's grid cell (11,2).
            Assert.Equal("loft", Game.ctx.board.grid.FindEntityOrNull(new GridPos(11, 2)).config.template);
        }
    
        [Fact]
        public void RelocationNeedsTheCashTheFavorsAndTheRequirements()
        {
            GameRun.StartPlaying();
            var office = Game.ctx.board.grid.FindEntityOrNull(new GridPos(12, 1));
            var relocation = new global::Game.Session.Entities.Config.RelocationConfig();
            relocation.favorscost.value = 2;
            relocation.reqs.tokens[TokenType.Buzz] = 1;
            office.config.unit.relocation = relocation;
            // The relocation asks for 2 Favors and 1 Buzz token; CanBuy is false with neither and
            // stays false with the Favors alone, and only after the Buzz token is added does
            // CanBuyAndReqsPass give true.
            Assert.False(global::Game.Session.Entities.Config.RelocationConfig.CanBuy(office));
            Game.ctx.sim.player.AddTokens(TokenType.Favors, 2);
            Assert.False(global::Game.Session.Entities.Config.RelocationConfig.CanBuy(office));
            Game.ctx.sim.player.AddTokens(TokenType.Buzz, 1);
            Assert.True(global::Game.Session.Entities.Config.RelocationConfig.CanBuyAndReqsPass(office));
        }
    }
}
