using System;
using System.Collections;
using System.Collections.Generic;
using Game.Services;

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

// A value per grid cell
public class Heatmap {
   public float[] values;
   private readonly Grid _grid;

   public Heatmap(Grid grid) {
      _grid = grid;
      values = new float[grid.mapwidth * grid.mapheight];
   }

   private int Index(GridPos pos) => (pos.y - _grid.mapbottom) * _grid.mapwidth + pos.x - _grid.mapleft;

   public float GetValue(GridPos pos) => _grid.FindGridCellOrNull(pos) != null ? values[Index(pos)] : 0f;

   public void IncrementValue(GridPos pos, float delta) {
      if (_grid.FindGridCellOrNull(pos) != null) {
         values[Index(pos)] += delta;
      }
   }
}

public class Heatmaps : SubManager<BoardManager>, ISaveLoadProvider {
   private readonly Dictionary<HeatmapType, Heatmap> _maps = new Dictionary<HeatmapType, Heatmap>();

   public override void Initialize(BoardManager manager) {
      base.Initialize(manager);
      foreach (HeatmapType type in Enum.GetValues(typeof(HeatmapType))) {
         _maps[type] = new Heatmap(manager.grid);
      }
   }

   public Heatmap GetHeatmap(HeatmapType type) => _maps[type];

   public Hashtable Save() {
      var data = new Hashtable();
      foreach (var kvp in _maps) {
         data[kvp.Key.ToString()] = kvp.Value.values;
      }
      return data;
   }

   public void Load(Hashtable data) {
      foreach (var kvp in _maps) {
         var values = SaveLoadUtils.Get<float[]>(data, kvp.Key.ToString());
         if (values != null && values.Length == kvp.Value.values.Length) {
            kvp.Value.values = values;
         }
      }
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
