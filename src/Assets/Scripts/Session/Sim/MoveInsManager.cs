using System;
using System.Collections.Generic;
using Game.Session.Entities;
using Game.Session.Entities.Config;
using Game.Session.Entities.Data;
using Game.Systems.Requirements;
using Game.Systems.Values;

namespace Game.Session.Sim {

public class MoveInsInstant {
   public string title;
}

public class MoveInsEntry {
   public string id;
   public string locname;
   public GameStateModifierConfig cost;
   public GameStateRequirements reqs;
   public List<string> tenants;

   public bool IsEntryVisible() {
      throw new NotImplementedException();
   }
}

public class MoveInsDefinition {
   public EmptySpaceType type;
   public MoveInsInstant instant;
   public GameStateModifierConfig waithours;
   public List<MoveInsEntry> entries;
}

public class MoveInsEntryStatus {
   public enum AdType { NotAdvertising, Advertising, AdFinished }

   public AdType status;
   public List<UnitInstanceData> candidates = new List<UnitInstanceData>();

   public bool IsFinishedAdvertising => status == AdType.AdFinished;
   public bool IsAdvertising => status == AdType.Advertising;
   public bool IsNotAdvertising => status == AdType.NotAdvertising;

   public float AdvertisingSecondsLeft() {
      throw new NotImplementedException();
   }
}

public class MoveInsManager {
   public enum CanStartAdvertisingResult { Success, FailedRequirements, FailedCannotAfford }

   public MoveInsDefinition FindDefinitionGivenSpaceTypeAndSize(Entity e) { throw new NotImplementedException(); }
   public List<MoveInsEntry> FindMoveInsEntryList(MoveInsDefinition def) { throw new NotImplementedException(); }
   public MoveInsEntryStatus FindSavedStatus(string entryid) { throw new NotImplementedException(); }
   public CanStartAdvertisingResult CanStartAdvertising(string entryid) { throw new NotImplementedException(); }
   public void OnAdSelected(Entity e, string entryid) { throw new NotImplementedException(); }
   public void StartAdvertising(string entryid, Entity e) { throw new NotImplementedException(); }
   public MoveInsDefinition FindDefByEntryId(string entryid) { throw new NotImplementedException(); }
   public MoveInsEntry FindEntry(MoveInsDefinition def, string entryid) { throw new NotImplementedException(); }
   public bool CanMoveIn(UnitInstanceData unit, Entity e) { throw new NotImplementedException(); }
   public Entity PerformMoveIn(MoveInsDefinition def, string entryid, UnitInstanceData unit, Entity e) { throw new NotImplementedException(); }
   public void DeclineAllCandidates(Entity e, string entryid) { throw new NotImplementedException(); }
   public void OnReturnToAds(Entity e) { throw new NotImplementedException(); }
   public Money GetMoveInCost(UnitInstanceData unit, Entity e) { throw new NotImplementedException(); }
}

}
