/*
 * Board parts used for path finding. SpaceTracker marks the board dirty on each placement or
 * removal, and its Update has RangeTracker rebuild runs of walled cells per row. NavManager queues
 * path searches and answers them on its next Update: MakeLinks builds steps between horizontal
 * neighbours inside those runs plus both directions along each placed connector, and FindPath runs
 * a cheapest-path search over them. Heatmaps keep a float per cell and save themselves by type
 * name; GridDebugger keeps found paths for five seconds so they can be drawn.
 */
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
   /// <summary>
   /// Starts true, so the first Update builds the ranges; several placements in one frame cost a
   /// single rebuild.
   /// </summary>
   public bool dirty { get; private set; } = true;

   public void OnPlaced(Entities.Entity entity) {
      dirty = true;
   }

   public void OnRemoved(Entities.Entity entity) {
      dirty = true;
   }

   public void Update() {
      if (dirty) {
         dirty = false;
         manager.ranges.Rebuild();
      }
   }
}

// Runs of floored cells on each row
public class RangeTracker : SubManager<BoardManager> {
   private readonly List<GridRange> _ranges = new List<GridRange>();

   public void Rebuild() {
      _ranges.Clear();
      var grid = manager.grid;
      // Scans rows from mapbottom up and columns from mapleft rightward; a cell without a wall
      // ends the current run and the next walled cell starts a new one. Walls at x 2, 3, 4 and 7
      // on a row give ranges 2..4 and 7..7.
      for (int y = grid.mapbottom; y < grid.mapbottom + grid.mapheight; y++) {
         GridRange run = null;
         for (int x = grid.mapleft; x < grid.mapleft + grid.mapwidth; x++) {
            if (!grid.FindGridCellOrNull(new GridPos(x, y)).hasWall) {
               run = null;
            } else if (run == null) {
               _ranges.Add(run = new GridRange { type = RangeType.Nav, row = y, left = x, right = x });
            } else {
               run.right = x;
            }
         }
      }
   }

   public GridRange FindRangeThatContains(RangeType type, GridPos pos) {
      // Linear search over every range; null when the cell lies in no run.
      return _ranges.Find(r => r.type == type && r.row == pos.y && r.left <= pos.x && pos.x <= r.right);
   }
}

// A value per grid cell
public class Heatmap {
   public float[] values;
   private readonly Grid _grid;

   public Heatmap(Grid grid) {
      _grid = grid;
      // One value per cell, stored row by row from the bottom-left corner.
      values = new float[grid.mapwidth * grid.mapheight];
   }

   /// <summary>
   /// With mapleft -5, mapbottom 0 and mapwidth 20, cell (3, 2) maps to 2*20 + 3 + 5 = 48.
   /// </summary>
   private int Index(GridPos pos) => (pos.y - _grid.mapbottom) * _grid.mapwidth + pos.x - _grid.mapleft;

   /// <summary>
   /// Cells outside the grid read as 0, and increments to them are dropped.
   /// </summary>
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
      // Makes one heatmap for each HeatmapType value, sized to the grid as it is at this point.
      foreach (HeatmapType type in Enum.GetValues(typeof(HeatmapType))) {
         _maps[type] = new Heatmap(manager.grid);
      }
   }

   public Heatmap GetHeatmap(HeatmapType type) => _maps[type];

   public Hashtable Save() {
      var data = new Hashtable();
      foreach (var kvp in _maps) {
         // Keyed by the type's name rather than its number, so Load finds it by the same string.
         data[kvp.Key.ToString()] = kvp.Value.values;
      }
      return data;
   }

   public void Load(Hashtable data) {
      foreach (var kvp in _maps) {
         var values = SaveLoadUtils.Get<float[]>(data, kvp.Key.ToString());
         // Values read back from a file arrive as JSON and are converted by Get; an array of
         // another length, such as one from a grid of different size, is ignored and the current
         // values kept.
         if (values != null && values.Length == kvp.Value.values.Length) {
            kvp.Value.values = values;
         }
      }
   }
}

// Draws the recent paths when the schedule debugs
public class GridDebugger : SubManager<BoardManager> {
   public const float SHOW_SECONDS = 5f;
   private readonly List<KeyValuePair<float, NavResult>> _paths = new List<KeyValuePair<float, NavResult>>();

   public void ShowPath(NavResult result) {
      // Stores the time at which the path expires; Update drops it once that time has passed.
      _paths.Add(new KeyValuePair<float, NavResult>(UnityEngine.Time.time + SHOW_SECONDS, result));
   }

   public void Update() {
      _paths.RemoveAll(p => p.Key < UnityEngine.Time.time);
   }

   public void OnPostRender() {
      // Draws only while the schedule's debug flag is set.
      if (!Game.ctx.schedule.debug) {
         return;
      }
      var grid = manager.grid;
      foreach (var path in _paths) {
         foreach (var link in path.Value.path) {
            // Add(0.5, 0) moves each end to the horizontal middle of its cell.
            var a = grid.GridPosFToWorldPos(link.source.Add(0.5f, 0f));
            var b = grid.GridPosFToWorldPos(link.target.Add(0.5f, 0f));
            UnityEngine.Debug.DrawLine((UnityEngine.Vector3)a, (UnityEngine.Vector3)b, UnityEngine.Color.white);
         }
      }
   }
}

public class PeepTracker : SubManager<BoardManager> {
}

// A connector between two floors: the cells at its lower and upper end, and its entity
public class NavConnection {
   public GridCell lower, upper;
   public int eid;
}

// One step of a path: to a neighbouring floored cell, or along a connector
public class SearchLink {
   public const float DefaultSpeed = 1f;
   public GridPos source;
   public GridPos target;
   public NavConnection conn;

   public float GetSpeed() {
      // Walking links, and links whose entity is no longer found, use the default speed of 1; a
      // connector uses its entity's configured path speed.
      var entity = conn != null ? Game.ctx.entityman.Find(conn.eid) : null;
      return entity != null ? entity.config.path.speed : DefaultSpeed;
   }
}

public class NavResult {
   public enum Status { SUCCESS, FAILURE }
   public Status status;
   public List<SearchLink> path = new List<SearchLink>();
}

// Path searches, answered on the next update with the cheapest path or FAILURE
public class NavManager : SubManager<BoardManager> {
   private class Search {
      public GridPos start, target;
      public int agentid;
      public Action<NavResult> callback;
   }

   private readonly List<Search> _searches = new List<Search>();

   public RangeTracker ranges => manager.ranges;

   public void AddSearch(GridPos start, GridPos target, int agentid, Action<NavResult> callback) {
      _searches.Add(new Search { start = start, target = target, agentid = agentid, callback = callback });
   }

   public void Update() {
      // Copies and clears first, so a search added from a callback is answered on the next update,
      // not in this loop.
      var searches = _searches.ToArray();
      _searches.Clear();
      foreach (var search in searches) {
         search.callback(FindPath(search.start, search.target));
      }
   }

   /// <summary>
   /// Builds the link graph anew on every call and expands the cheapest known cell first, stopping
   /// once the target is dequeued.
   /// </summary>
   public NavResult FindPath(GridPos start, GridPos target) {
      var links = MakeLinks();
      var cost = new Dictionary<GridPos, float> { { start, 0f } };
      var via = new Dictionary<GridPos, SearchLink>();
      var open = new PriorityQueue<GridPos, float>();
      open.Enqueue(start, 0f);
      while (open.TryDequeue(out var pos, out var c)) {
         if (pos == target) {
            break;
         }
         // Skips queue entries made stale by a cheaper cost found later, and cells with no
         // outgoing links.
         if (c > cost[pos] || !links.TryGetValue(pos, out var outgoing)) {
            continue;
         }
         foreach (var link in outgoing) {
            // Step cost is distance over speed: one cell at speed 1 costs 1, a connector step of
            // distance 3 at speed 2 costs 1.5.
            float next = c + link.source.DistanceTo(link.target) / link.GetSpeed();
            if (!cost.TryGetValue(link.target, out var known) || next < known) {
               cost[link.target] = next;
               via[link.target] = link;
               open.Enqueue(link.target, next);
            }
         }
      }
      // Success needs a recorded link into the target, or start equal to target, which leaves the
      // path empty.
      var result = new NavResult { status = target == start || via.ContainsKey(target) ? NavResult.Status.SUCCESS : NavResult.Status.FAILURE };
      // Walks back through via from target to start, inserting at the front so the path runs from
      // start to target.
      for (var at = target; result.status == NavResult.Status.SUCCESS && at != start; at = via[at].source) {
         result.path.Insert(0, via[at]);
      }
      return result;
   }

   // walking links between neighbouring floored cells, and both ways along each connector
   private Dictionary<GridPos, List<SearchLink>> MakeLinks() {
      var links = new Dictionary<GridPos, List<SearchLink>>();
      void Add(GridPos a, GridPos b, NavConnection conn) {
         // A link is made only when both ends lie in a run of walled cells, which also drops steps
         // past a run's ends.
         if (ranges.FindRangeThatContains(RangeType.Nav, a) == null || ranges.FindRangeThatContains(RangeType.Nav, b) == null) {
            return;
         }
         if (!links.ContainsKey(a)) { links[a] = new List<SearchLink>(); }
         links[a].Add(new SearchLink { source = a, target = b, conn = conn });
      }
      var grid = manager.grid;
      grid.ForEachGridCell(cell => {
         // Only horizontal steps here; moving between floors needs a connector.
         Add(cell.pos, cell.pos.Add(1, 0), null);
         Add(cell.pos, cell.pos.Add(-1, 0), null);
      });
      foreach (var entity in Game.ctx.entityman.entities) {
         var path = entity.config.path;
         // Entities with no path config, or not inserted on the board, add no links.
         if (path == null || !entity.data.placement.inserted) {
            continue;
         }
         GridPos origin = entity.data.placement.gridpos, size = entity.config.placement.size;
         // Stairs and escalators rise sideways to the far column, origin.x + size.x - 1; other
         // connectors go straight up the origin column.
         bool diagonal = path.type == Entities.Config.PathModType.Stairs || path.type == Entities.Config.PathModType.Escalator;
         // One connection per pair of adjacent rows the entity spans: an entity 3 rows tall gives
         // two, from origin.y to origin.y + 1 and from origin.y + 1 to origin.y + 2.
         for (int y = origin.y; y < origin.y + size.y - 1; y++) {
            var conn = new NavConnection {
               lower = grid.FindGridCellOrNull(new GridPos(origin.x, y)),
               upper = grid.FindGridCellOrNull(new GridPos(diagonal ? origin.x + size.x - 1 : origin.x, y + 1)),
               eid = entity.id,
            };
            if (conn.lower != null && conn.upper != null) {
               Add(conn.lower.pos, conn.upper.pos, conn);
               Add(conn.upper.pos, conn.lower.pos, conn);
            }
         }
      }
      return links;
   }
}

}
