using System;
using System.Collections.Generic;

namespace Game.Session.Board {

public enum RangeType { Nav }

public enum HeatmapType { trafficTodayHeatmap }

// A run of cells on one row
public class GridRange {
   public RangeType type;
   public int row, left, right;
}

// Notes placements; the ranges are rebuilt on the next update
public class SpaceTracker : SubManager<BoardManager> {
   public bool dirty { get; private set; } = true;

   public void OnPlaced(Entities.Entity entity) {
      dirty = true;
   }

   public void Update() {
   }
}

public class RangeTracker : SubManager<BoardManager> {
   public GridRange FindRangeThatContains(RangeType type, GridPos pos) {
      throw new NotImplementedException();
   }
}

public class Heatmap {
   public void IncrementValue(GridPos pos, float delta) {
      throw new NotImplementedException();
   }
}

public class Heatmaps : SubManager<BoardManager> {
   public Heatmap GetHeatmap(HeatmapType type) {
      throw new NotImplementedException();
   }
}

public class GridDebugger : SubManager<BoardManager> {
   public void ShowPath(NavResult result) {
      throw new NotImplementedException();
   }

   public void Update() {
   }

   public void OnPostRender() {
   }
}

public class PeepTracker : SubManager<BoardManager> {
}

public class NavConnection {
   public GridCell lower, upper;
   public int eid;
}

public class SearchLink {
   public const float DefaultSpeed = 1f;
   public GridPos source;
   public GridPos target;
   public NavConnection conn;

   public float GetSpeed() {
      throw new NotImplementedException();
   }
}

public class NavResult {
   public enum Status { SUCCESS, FAILURE }
   public Status status;
   public List<SearchLink> path = new List<SearchLink>();
}

public class NavManager : SubManager<BoardManager> {
   public RangeTracker ranges => manager.ranges;

   public void AddSearch(GridPos start, GridPos target, int agentid, Action<NavResult> callback) {
      throw new NotImplementedException();
   }

   public void Update() {
   }
}

}
