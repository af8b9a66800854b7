/*
 * Places a fixed set of sound emitters, the child objects of "Audio/Effects", on units near the
 * camera and mutes the emitters that were not placed. When the camera has moved more than
 * MOVEMENT_THRESHOLD since the last pass, it samples seven points around the camera. For each
 * point it finds the unit in that grid cell and, if the unit's sfx component wants to play, moves
 * the unit's configured emitter to the unit's footprint center. Each emitter is claimed at most
 * once per pass, and unclaimed emitters are muted through their TenantRandomizer.
 */
using UnityEngine;
using System.Collections.Generic;

using BoardManager = Game.Session.Board.BoardManager;
using MideTra.Math;
using Game.Session.Board;
using Game.Session.Entities;
using Game.Util;

namespace Game.Session.Assets {

public class SfxManager : BaseManager {
   /// <summary>
   /// Distance in the camera's local position units. _lastCameraPos starts at the origin, so the
   /// first pass runs once the camera is more than 10 units from it.
   /// </summary>
   private const float MOVEMENT_THRESHOLD = 10f;
   private Dictionary<string, EmitterData> _emitters;
   private Vector3 _lastCameraPos;

   public SfxManager() {}

   public override List<System.Type> GetManagerDependencies() {
      // Need tenants queried
      return new List<System.Type>() { typeof(BoardManager) };
   }
   public override void Initialize(SessionContext ctx) {
      base.Initialize(ctx);
      _lastCameraPos = new Vector3(0, 0, 0);
      _emitters = new Dictionary<string, EmitterData>();
      // Emitters are keyed by child object name, which must match unit.config.sfx.emitter. Two
      // children with the same name make Add throw.
      foreach (Transform child in GameObject.Find("Audio/Effects").transform) {
         var goname = child.name;
         _emitters.Add(goname,
            new EmitterData {
               go = child.gameObject
            }
         );
      }
   }

   public override void Release() {
      // Passing false skips the sampling, so every emitter ends up unvisited and muted.
      UpdateSFX(false);
      _emitters.Clear();
      base.Release();
   }

   public override void Update() {
      base.Update();

      var camerapos = Game.serv.camera.main.transform.localPosition;
      if (Vector3.Distance(camerapos, _lastCameraPos) > MOVEMENT_THRESHOLD) {
         _lastCameraPos = camerapos;
         UpdateSFX(true);
      }
   }

   private void UpdateSFX(bool dovisit) {
      // Every visited flag is cleared first, so only emitters placed in this pass stay unmuted.
      foreach (var data in _emitters.Values) {
         data.visited = false;
      }
      if (dovisit) {
         // The samples are the camera point, 1 and 4 cells to each side horizontally, and 1 cell
         // up and down. Earlier samples win, because an emitter that is already visited is not
         // moved again.
         var world = new WorldPos(_lastCameraPos.x, _lastCameraPos.y);
         UpdateUnderCamera(world);
         UpdateUnderCamera(world.Add(Grid.CELLSIZE.x * 1, 0f));
         UpdateUnderCamera(world.Add(Grid.CELLSIZE.x * -1, 0f));
         UpdateUnderCamera(world.Add(Grid.CELLSIZE.x * 4, 0f));
         UpdateUnderCamera(world.Add(Grid.CELLSIZE.x * -4, 0f));
         UpdateUnderCamera(world.Add(0f, Grid.CELLSIZE.y * 1));
         UpdateUnderCamera(world.Add(0f, Grid.CELLSIZE.y * -1));
      }
      foreach (var data in _emitters.Values) {
         data.go.GetComponent<TenantRandomizer>().muted = !data.visited;
      }
   }

   private void UpdateUnderCamera(WorldPos worldpos) {
      GridPos gridpos = Game.ctx.board.grid.WorldPosToGridPos(worldpos);
      GridCell cell = Game.ctx.board.grid.FindGridCellOrNull(gridpos);
      if (cell != null && cell.hasUnit) {
         Entity unit = Game.ctx.entityman.Find(cell.unitId);
         if (unit != null && unit.components.sfx != null && unit.components.sfx.ShouldPlaySfx()) {
            MoveEmitterToTarget(unit.config.sfx.emitter, unit);
         }
      }
   }

   private class EmitterData {
      public GameObject go;
      public bool visited;
   }

   private void MoveEmitterToTarget(string name, Entity target) {
      var data = DictionaryUtil.FindOrNull(_emitters, name);
      if (data == null) {
         Logger.Error("Unknown sfx emitter name: " + name);
         return;
      } else if (data.visited) {
         return;
      } 
      GridPosF centerpos; target.components.placement.GetFootprintCenter(out centerpos);
      WorldPos worldpos = Game.ctx.board.grid.GridPosFToWorldPos(centerpos);
      var v = new Vector3(worldpos.x, worldpos.y, 0);
      data.go.transform.localPosition = v;
      data.visited = true;
   }
}

}
