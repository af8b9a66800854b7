/*
 * Runs the ads for empty spaces. Definitions come from the global settings and are matched by
 * space type and exact size. Each ad entry has a status kept by entry id, created on first lookup.
 * StartAdvertising checks the requirements and the cash, charges the cost and sets an end time.
 * Update turns expired ads into candidate tenants built with random data. PerformMoveIn charges
 * the build cost and replaces the empty space with the chosen tenant's unit. Instant definitions
 * skip the wait and make candidates for their first entry at once.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Session.Board;
using Game.Session.Entities;
using Game.Session.Entities.Config;
using Game.Session.Entities.Data;
using Game.Systems.Requirements;
using Game.Systems.Values;

namespace Game.Session.Sim {

/// <summary>
/// If a definition has one of these, ShowDialog skips the ad dialog.
/// </summary>
public class MoveInsInstant {
   public string title;
}

// One kind of ad: its cost, its requirements and the tenants it brings
public class MoveInsEntry {
   public string id;
   public string locname;
   public GameStateModifierConfig cost = new GameStateModifierConfig();
   public GameStateRequirements reqs;
   public List<string> tenants = new List<string>();

   /// <summary>
   /// Entries with no tenants are hidden.
   /// </summary>
   public bool IsEntryVisible() => tenants.Count > 0;
}

// The ads for empty spaces of one type and size (Settings.json)
public class MoveInsDefinition {
   public EmptySpaceType type;
   public GridPos size;
   public MoveInsInstant instant;
   public GameStateModifierConfig waithours = new GameStateModifierConfig();
   public List<MoveInsEntry> entries = new List<MoveInsEntry>();
}

public class MoveInsEntryStatus {
   public enum AdType { NotAdvertising, Advertising, AdFinished }

   public AdType status;
   /// <summary>
   /// The absolute sim second at which the ad ends.
   /// </summary>
   public float adends;
   public List<UnitInstanceData> candidates = new List<UnitInstanceData>();

   public bool IsFinishedAdvertising => status == AdType.AdFinished;
   public bool IsAdvertising => status == AdType.Advertising;
   public bool IsNotAdvertising => status == AdType.NotAdvertising;

   public float AdvertisingSecondsLeft() => System.Math.Max(0f, adends - Game.ctx.clock.elapsedSimSeconds);
}

// Ads for empty spaces: advertising, the candidates an ad brings, and moving a tenant in
public class MoveInsManager {
   public enum CanStartAdvertisingResult { Success, FailedRequirements, FailedCannotAfford }

   /// <summary>
   /// Keyed only by entry id, so all empty spaces matching the same definition share one ad state.
   /// </summary>
   private readonly Dictionary<string, MoveInsEntryStatus> _statuses = new Dictionary<string, MoveInsEntryStatus>();
   private readonly MideTra.Math.Xorshift _rng = new MideTra.Math.Xorshift();

   private static List<MoveInsDefinition> Definitions => Game.serv.globals.settings.moveins;
   private static PlayerManager Player => Game.ctx.sim.player;
   private static UI.Session.HudManager Hud => Game.ctx.hud;

   public void Update() {
      foreach (var kvp in _statuses) {
         // A finished ad is switched to AdFinished inside MakeCandidates, so it fires only once.
         // An open ad dialog is shown again so it picks up the new state.
         if (kvp.Value.IsAdvertising && kvp.Value.AdvertisingSecondsLeft() <= 0f) {
            MakeCandidates(kvp.Key, kvp.Value);
            if (Hud.moveinAds.showing) {
               Hud.moveinAds.Show(Hud.moveinAds.GetEntity());
            }
         }
      }
   }

   private void MakeCandidates(string entryid, MoveInsEntryStatus status) {
      status.status = MoveInsEntryStatus.AdType.AdFinished;
      // One candidate per tenant template of the entry, in list order, each with random instance
      // data from _rng.
      status.candidates = FindEntry(FindDefByEntryId(entryid), entryid).tenants
         .Select(t => UnitInstanceData.Make(Game.ctx.entityman.FindTemplate(t), _rng)).ToList();
   }

   // the ad dialog, or at once the tenants of an instant definition
   public void ShowDialog(Entity e) {
      var def = FindDefinitionGivenSpaceTypeAndSize(e);
      if (def == null) {
         return;
      }
      if (def.instant == null) {
         Hud.moveinAds.Show(e);
         return;
      }
      // An instant definition uses only its first entry.
      var entry = def.entries[0];
      var status = FindSavedStatus(entry.id);
      // Candidates already made are reused; otherwise they are made now, with no cost and no
      // waiting.
      if (!status.IsFinishedAdvertising) {
         MakeCandidates(entry.id, status);
      }
      Hud.moveinTenants.Show(e, entry.id, true);
   }

   public void HideDialogs() {
      Hud.moveinAds.Hide();
      Hud.moveinTenants.Hide();
   }

   public MoveInsDefinition FindDefinitionGivenSpaceTypeAndSize(Entity e) =>
      Definitions.Find(d => d.type == e.config.emptyspace.type && d.size == e.config.placement.size);

   public List<MoveInsEntry> FindMoveInsEntryList(MoveInsDefinition def) => def?.entries;

   public MoveInsEntryStatus FindSavedStatus(string entryid) {
      MoveInsEntryStatus status;
      if (!_statuses.TryGetValue(entryid, out status)) {
         // A new status starts as NotAdvertising, the enum's first member.
         _statuses[entryid] = status = new MoveInsEntryStatus();
      }
      return status;
   }

   // requirements first, then cash
   public CanStartAdvertisingResult CanStartAdvertising(string entryid) {
      var entry = FindEntry(FindDefByEntryId(entryid), entryid);
      // Null requirements count as met. The requirement check does not look at its entity
      // argument, so null is passed.
      if (entry.reqs != null && !entry.reqs.AllSatisfied(null)) {
         return CanStartAdvertisingResult.FailedRequirements;
      }
      // The float cost is rounded to Money first, e.g. 99.6 must be affordable as 100.
      return Player.CanSpend((Money)entry.cost.Evaluate()) ? CanStartAdvertisingResult.Success : CanStartAdvertisingResult.FailedCannotAfford;
   }

   public void StartAdvertising(string entryid, Entity e) {
      // Repeats the check, so a caller cannot bypass it.
      if (CanStartAdvertising(entryid) != CanStartAdvertisingResult.Success) {
         return;
      }
      var def = FindDefByEntryId(entryid);
      Player.Spend((Money)FindEntry(def, entryid).cost.Evaluate());
      var status = FindSavedStatus(entryid);
      status.status = MoveInsEntryStatus.AdType.Advertising;
      // Wait hours become sim seconds from now, e.g. 3 hours gives 3 * 60 * 1 = 180 seconds.
      status.adends = Game.ctx.clock.elapsedSimSeconds + def.waithours.Evaluate() * 60 * GameClock.SIM_SECONDS_PER_CALENDAR_MINUTE;
   }

   public void OnAdSelected(Entity e, string entryid) {
      Hud.moveinAds.Hide();
      Hud.moveinTenants.Show(e, entryid, false);
   }

   public void OnReturnToAds(Entity e) {
      Hud.moveinTenants.Hide();
      Hud.moveinAds.Show(e);
   }

   public void DeclineAllCandidates(Entity e, string entryid) {
      var status = FindSavedStatus(entryid);
      // After declining, the entry must be advertised, and paid for, again.
      status.status = MoveInsEntryStatus.AdType.NotAdvertising;
      status.candidates.Clear();
      OnReturnToAds(e);
   }

   /// <summary>
   /// The first definition containing the entry id, or null; FindEntry then also returns null.
   /// </summary>
   public MoveInsDefinition FindDefByEntryId(string entryid) => Definitions.Find(d => d.entries.Any(en => en.id == entryid));

   public MoveInsEntry FindEntry(MoveInsDefinition def, string entryid) => def?.entries.Find(en => en.id == entryid);

   // the tenant fits the space, and the player can pay its move-in cost
   public bool CanMoveIn(UnitInstanceData unit, Entity e) {
      var template = unit.FindTemplate();
      // The tenant's template must exist, its size must match the space exactly, and the player
      // must afford the build cost at the space's position.
      return template != null && template.placement.size == e.config.placement.size && Player.CanSpend(GetMoveInCost(unit, e));
   }

   public Money GetMoveInCost(UnitInstanceData unit, Entity e) => UnitConfig.GetBuildCost(e.data.placement.gridpos, unit.FindTemplate());

   // the empty space makes way for the tenant's unit, with the tenant's name and the market rent
   public Entity PerformMoveIn(MoveInsDefinition def, string entryid, UnitInstanceData unit, Entity e) {
      if (!CanMoveIn(unit, e)) {
         return null;
      }
      Player.Spend(GetMoveInCost(unit, e));
      // The position is read before the empty space is destroyed, because the new unit goes in the
      // same place.
      var pos = e.data.placement.gridpos;
      Game.ctx.board.DoDeselectAll();
      HideDialogs();
      Game.ctx.board.DestroyEntity(e, true, "move-in");
      // The shared status is reset, so the entry shows as not advertising for every space using
      // it.
      var status = FindSavedStatus(entryid);
      status.status = MoveInsEntryStatus.AdType.NotAdvertising;
      status.candidates.Clear();
      // The initializer gives the new unit the tenant's instance data, the market rent at this
      // position and the current sim time as its move-in time.
      return Game.ctx.board.CreateEntity(unit.FindTemplate(), pos, true, tenant => {
         tenant.data.unit.instance = unit;
         tenant.data.unit.rent = UnitConfig.GetRentMarketRate(pos, unit);
         tenant.data.unit.moveintimestamp = Game.ctx.clock.elapsedSimSeconds;
      });
   }
}

}
