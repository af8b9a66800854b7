/*
 * Owns the board's submanagers, creating them in a fixed order on Initialize and releasing them in
 * reverse order. It also tracks one selected entity, creates entities from templates and moves
 * them to a world position, destroys entities with player before and after events, and builds
 * viewport and backdrop rectangles in world units. The save and load phases are forwarded to
 * members through SaveLoadUtils. GameClock must be initialized before this manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using Game.Session.Entities.Config;
using Game.Session;
using Game.Session.Board;
using Game.Session.Entities;
using Game.Session.Sim;
using Game.Systems.Events;

using UnityEngine;
using Game.Services;

// Board: grid + entities

namespace Game.Session.Board {

public class BoardManager : BaseManager, ISaveLoadObserver, ISaveLoadProvider {
   public Grid grid;
   public SpaceTracker space;
   public RangeTracker ranges;
   public Heatmaps heatmaps;
   public GridDebugger debug;
   public NavManager nav;
   public PeepTracker peeppos;
   public Entity selected { get; private set; }
   /// <summary>
   /// Margins in grid cells, added on each side of the map extent by GenerateBackdropBounds and
   /// GenerateViewportBounds.
   /// </summary>
   public static readonly GridPos BACKDROP_MARGIN = new GridPos(20, 7); // Hardcoded for fastpath visibility checks
   public static readonly GridPos VIEWPORT_MARGIN = new GridPos(10, 5); // Hardcoded for fastpath visibility checks

   public BoardManager() {
   }

   public override void Initialize(SessionContext ctx) {
      base.Initialize(ctx);
      // Submanagers start in this order. Release stops them in the reverse order.
      this.grid = SubInit(this, new Grid());
      this.space = SubInit(this, new SpaceTracker());
      this.ranges = SubInit(this, new RangeTracker());
      this.heatmaps = SubInit(this, new Heatmaps());
      this.debug = SubInit(this, new GridDebugger());
      this.nav = SubInit(this, new NavManager());
      this.peeppos = SubInit(this, new PeepTracker());
   }

   public override void Release() {
      this.peeppos = SubRelease(this, peeppos);
      this.nav = SubRelease(this, nav);
      debug = SubRelease(this, debug);
      heatmaps = SubRelease(this, heatmaps);
      ranges = SubRelease(this, ranges);
      space = SubRelease(this, space);
      grid = SubRelease(this, grid);
      base.Release();
   }

   /// <summary>
   /// Only space, nav and debug get a per-frame Update.
   /// </summary>
   public override void Update() {
      base.Update();
      space.Update();
      nav.Update();
      debug.Update();
   }

   /// <summary>
   /// Kept as a static delegate so each OnAfterLoad call reuses it. It forwards the call to every
   /// member that SaveLoadUtils visits as an ISaveLoadObserver.
   /// </summary>
   static Action<MemberInfo, ISaveLoadObserver> onAfterDelegate = delegate(MemberInfo member, ISaveLoadObserver observer) {
      observer.OnAfterLoad();
   };
   public void OnAfterLoad() {
      SaveLoadUtils.ForEachOfType(this, onAfterDelegate);
   }
   
   // Phase 2 in a save (optional): Called immediately before saving member data.
   static Action<MemberInfo, ISaveLoadObserver> onBeforeDelegate = delegate(MemberInfo member, ISaveLoadObserver observer) {
      observer.OnBeforeSave();
   };
   public void OnBeforeSave() {
      SaveLoadUtils.ForEachOfType(this, onBeforeDelegate);
   }
   
   // Phase 3 in a save: Use the hashtable that was filled earlier to restore state.
   public void Load(Hashtable data) {
      SaveLoadUtils.LoadMembersByName(this, data);
   }

   //Phase 2 in a save: Serialize yourself into the given hashtable.
   public Hashtable Save() {
      return SaveLoadUtils.SaveMembersByName(this);
   }

   public override List<Type> GetManagerDependencies() {
      return new List<Type>() {typeof (GameClock) };
   }

   /// <summary>
   /// Acts as a toggle. Selecting the entity that is already selected deselects it and leaves
   /// nothing selected. Selecting a different entity deselects the old one first, then calls
   /// OnSelected on the new one. Passing null just deselects.
   /// </summary>
   public void DoSelect(Entity e) {
      var eprev = this.selected;
      if (selected != null) {
         DoDeselect(selected);
      }
      if (e == eprev) {
         return;
      }

      this.selected = e;
      if (selected != null) {
         selected.components.selection.OnSelected(this);
      }
   }

   public void DoDeselect(Entity e) {
      // Does nothing unless e is the current selection, so deselecting some other entity is
      // harmless.
      if (e == this.selected && selected != null) {
         selected.components.selection.OnDeselected(this);
         this.selected = null;
      }
   }
   public void DoDeselectAll() {
      DoSelect(null);
   }

   /// <summary>
   /// Each overload converts its position to world units through the grid and then follows the same
   /// path. The preprocessor runs after creation but before the entity is moved and enabled.
   /// </summary>
   public Entity CreateEntity(EntityTemplate template, GridPos gridpos, bool enabled, Action<Entity> preprocessor = null) {
      return CreateEntity(template, Game.ctx.board.grid.GridPosToWorldPos(gridpos), enabled, preprocessor);
   }

   public Entity CreateEntity(EntityTemplate template, GridPosF gridpos, bool enabled, Action<Entity> preprocessor = null) {
      return CreateEntity(template, Game.ctx.board.grid.GridPosFToWorldPos(gridpos), enabled, preprocessor);
   }

   public Entity CreateEntity(EntityTemplate template, WorldPos worldpos, bool enabled, Action<Entity> preprocessor = null) {
      var entity = Game.ctx.entityman.CreateByTemplate(template);
      if (preprocessor != null) {
         preprocessor(entity);
      }
      return InsertEntityIntoGameBoard(entity, worldpos, enabled);
   }

   public Entity CreateEntity(string templatename, GridPos gridpos, bool enabled, Action<Entity> preprocessor = null) {
      return CreateEntity(templatename, Game.ctx.board.grid.GridPosToWorldPos(gridpos), enabled, preprocessor);
   }

   public Entity CreateEntity(string templatename, WorldPos worldpos, bool enabled, Action<Entity> preprocessor = null) {
      var entity = Game.ctx.entityman.CreateByName(templatename);
      if (preprocessor != null) {
         preprocessor(entity);
      }
      return InsertEntityIntoGameBoard(entity, worldpos, enabled);
   }

   private Entity InsertEntityIntoGameBoard(Entity entity, WorldPos worldpos, bool enabled) {
      // The entity is placed before enabled is set, so it is already at its position when enabled.
      entity.components.placement.MoveWorld(worldpos);
      entity.enabled = enabled;
      return entity;
   }

   /// <summary>
   /// A null entity, or one whose config is null, is treated as already destroyed and only logged.
   /// When playerInitiated is false the call counts as shutdown and no events are sent. The id,
   /// grid position and template are read before removal so the after-event can still carry them.
   /// </summary>
   public void DestroyEntity(Entity entity, bool playerInitiated, string debug) {
      if (entity == null || entity.config == null) {
         var problem = entity == null ? "null" : "destroyed";
         Logger.Warning($"Tried to destroy an entity that is {problem}, shutdown = {!playerInitiated}, debug = {debug}");
         return;
      }
      bool shutdown = !playerInitiated;
      var template = entity.config.template;
      var entityid = entity.id;
      var gridpos = entity.data.placement.gridpos;
      if (!shutdown) {
         Game.ctx.events.SendImmediate(GameEventType.EntityBeforeDestroyedByPlayer, entityid, gridpos);
      }
      entity.enabled = false;
      entity.components.placement.Remove(shutdown);
      Game.ctx.entityman.DestroyEntity(entity, shutdown);
      if (!shutdown) {
         Game.ctx.events.Send(GameEventType.EntityAfterDestroyedByPlayer, entityid, gridpos, template);
      }
   }

   /// <summary>
   /// Visits every grid cell and destroys each unit and wall found, as shutdown, so no player
   /// events fire. The wall id is cleared on the cell afterward.
   /// </summary>
   public void ClearGameBoardOnShutdown() {
      EntityManager eman = Game.ctx.entityman;
      grid.ForEachGridCell(delegate(GridCell cell) {
         if (cell.hasUnit) {
            Entity e = eman.Find(cell.unitId);
            DestroyEntity(e, false, "shutdown-unit");
         }
         if (cell.hasWall) {
            Entity e = eman.Find(cell.wallId);
            DestroyEntity(e, false, "shutdown-wall");
            cell.ClearWallId();
         }
      });
   }

   /// <summary>
   /// Takes the map extent in cells, grows it by the margin on each side and scales it to world
   /// units. For example, mapleft 0, mapwidth 100 and a margin of 10 give x starting at -10 cells
   /// and a width of 120 cells, each multiplied by CELLSIZE.x.
   /// </summary>
   public static Rect GenerateViewportBounds() {
      var grid = Game.ctx.board.grid;
      var margin = VIEWPORT_MARGIN;
      return new Rect(
         (grid.mapleft - margin.x) * Grid.CELLSIZE.x,
         (grid.mapbottom - margin.y) * Grid.CELLSIZE.y,
         (grid.mapwidth + margin.x * 2) * Grid.CELLSIZE.x,
         (grid.mapheight + margin.y * 2) * Grid.CELLSIZE.y);
   }

   public static Rect GenerateBackdropBounds() {
      var grid = Game.ctx.board.grid;
      var margin = BACKDROP_MARGIN;
      return new Rect(
         (grid.mapleft - margin.x) * Grid.CELLSIZE.x,
         (grid.mapbottom - margin.y) * Grid.CELLSIZE.y,
         (grid.mapwidth + margin.x * 2) * Grid.CELLSIZE.x,
         (grid.mapheight + margin.y * 2) * Grid.CELLSIZE.y);
   }

   internal void DrawDebug() {
      if (this.debug != null) {
         this.debug.OnPostRender();
      }
   }
 }
}
