/*
 * Builds one cell for every position of the scenario's lot. Each cell records the id of the unit
 * and of the wall on it, where 0 means none. Grid positions and world positions convert into each
 * other by scaling with CELLSIZE. Lookups by grid position return a cell or its unit entity, or
 * null outside the lot. Initialize must run before any lookup, and Release drops the cells.
 */
using System;
using UnityEngine;
using Game.Session.Entities;

namespace Game.Session.Board {

public class GridCell {
   public GridPos pos { get; private set; }
   public int unitId { get; private set; }
   public int wallId { get; private set; }
   /// <summary>
   /// An id of 0 is how the cell marks "no unit", so an entity with id 0 could never show as
   /// present.
   /// </summary>
   public bool hasUnit => unitId != 0;
   public bool hasWall => wallId != 0;

   public GridCell(GridPos pos) {
      this.pos = pos;
   }

   public void SetUnitId(int id) { unitId = id; }
   public void ClearUnitId() { unitId = 0; }
   public void SetWallId(int id) { wallId = id; }
   public void ClearWallId() { wallId = 0; }
}

// The lot's cells; world positions are cell corners scaled by CELLSIZE
public class Grid : SubManager<BoardManager> {
   /// <summary>
   /// In world units a cell is 10 wide and 20 tall, so the grid's world area is twice as tall as it
   /// is wide.
   /// </summary>
   public static readonly Vector2 CELLSIZE = new Vector2(10, 20);

   private GridCell[,] _cells;
   public int mapleft { get; private set; }
   public int mapbottom { get; private set; }
   public int mapwidth { get; private set; }
   public int mapheight { get; private set; }

   public override void Initialize(BoardManager manager) {
      base.Initialize(manager);
      var lot = manager.ctx.scenario.lot;
      mapleft = 0;
      mapbottom = 0;
      mapwidth = lot.x;
      mapheight = lot.y;
      // The array is indexed from 0, while the positions stored in the cells are offset by mapleft
      // and mapbottom.
      _cells = new GridCell[mapwidth, mapheight];
      for (int x = 0; x < mapwidth; x++) {
         for (int y = 0; y < mapheight; y++) {
            _cells[x, y] = new GridCell(new GridPos(mapleft + x, mapbottom + y));
         }
      }
   }

   public override void Release() {
      _cells = null;
      base.Release();
   }

   public WorldPos GridPosToWorldPos(GridPos pos) {
      return new WorldPos(pos.x * CELLSIZE.x, pos.y * CELLSIZE.y);
   }

   public WorldPos GridPosFToWorldPos(GridPosF pos) {
      return new WorldPos(pos.x * CELLSIZE.x, pos.y * CELLSIZE.y);
   }

   public GridPos WorldPosToGridPos(WorldPos pos) {
      // The small bias keeps a corner computed in floating point just below a boundary in the
      // right cell, e.g. y = 39.9999 gives 1.999995 + 0.0001, which floors to 2 and not 1. Floor
      // rather than a cast sends negative positions down, e.g. x = -5 gives -0.5 and maps to -1.
      return new GridPos((int)Math.Floor(pos.x / CELLSIZE.x + 0.0001f), (int)Math.Floor(pos.y / CELLSIZE.y + 0.0001f));
   }

   public GridCell FindGridCellOrNull(GridPos pos) {
      int x = pos.x - mapleft, y = pos.y - mapbottom;
      // Positions outside the lot give null instead of an index error.
      return (x >= 0 && y >= 0 && x < mapwidth && y < mapheight) ? _cells[x, y] : null;
   }

   public Entity FindEntityOrNull(GridPos pos) {
      var cell = FindGridCellOrNull(pos);
      // Returns null both for positions off the lot and for cells without a unit.
      return cell != null && cell.hasUnit ? Game.ctx.entityman.Find(cell.unitId) : null;
   }

   public void ForEachGridCell(Action<GridCell> fn) {
      // The cells are visited with y changing fastest inside each x.
      foreach (var cell in _cells) {
         fn(cell);
      }
   }
}

}
