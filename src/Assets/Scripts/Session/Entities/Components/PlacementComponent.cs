/*
 * Keeps an entity's board position and its claim on grid cells in step. MoveWorld stores the world
 * position, derives the grid position from it, and on the first move of a unit or floor entity
 * writes the entity's id into each cell of its footprint and notifies the board's space. Remove
 * undoes that claim. Each move also places the GameObject, using the sprite's depth as z.
 */
using Game.Session.Board;
using UnityEngine;

namespace Game.Session.Entities.Components
{
    // Puts the entity on the board: world and grid position, grid cells, GameObject
    public class PlacementComponent : BaseComponent
    {
        public void MoveWorld(WorldPos pos)
        {
            var data = entity.data.placement;
            var grid = Game.ctx.board.grid;
            data.worldpos = pos;
            data.gridpos = grid.WorldPosToGridPos(pos);
            // Only entities with a unit or floor config take cells. The inserted flag makes the
            // marking happen once: later calls update both positions but do not mark cells again.
            if (!data.inserted && (entity.config.unit != null || entity.config.floor != null))
            {
                data.inserted = true;
                ForEachFootprintCell(cell => {
                    // A unit config wins, so an entity with both unit and floor configs marks its
                    // cells with a unit id, never a wall id.
                    if (entity.config.unit != null) { cell.SetUnitId(entity.id); } else { cell.SetWallId(entity.id); }
                });
                Game.ctx.board.space.OnPlaced(entity);
            }
            var sprite = entity.components.sprite;
            // An entity without a sprite gets a z of 0.
            float z = sprite != null ? sprite.GetDepth() : 0f;
            entity.go.transform.localPosition = new Vector3(pos.x, pos.y, z);
        }

        public GridPos GetGridPosition() => entity.data.placement.gridpos;

        public void GetFootprintCenter(out GridPosF center)
        {
            GridPos size = entity.config.placement.size;
            // Example: origin (4,2) with size (3,2) gives a centre of (5.5,3).
            center = entity.data.placement.gridpos.Add(size.x * 0.5f, size.y * 0.5f);
        }

        public void Remove(bool shutdown)
        {
            var data = entity.data.placement;
            if (!data.inserted) { return; }
            data.inserted = false;
            ForEachFootprintCell(cell => {
                // Remove walks the footprint from the current grid position, and these id checks
                // leave cells held by any other entity untouched.
                if (cell.unitId == entity.id) { cell.ClearUnitId(); }
                if (cell.wallId == entity.id) { cell.ClearWallId(); }
            });
            // When shutdown is true the space's OnRemoved is skipped; EntityManager.Release passes
            // true for every entity.
            if (!shutdown) { Game.ctx.board.space.OnRemoved(entity); }
        }

        private void ForEachFootprintCell(System.Action<GridCell> fn)
        {
            GridPos size = entity.config.placement.size;
            GridPos origin = entity.data.placement.gridpos;
            for (int x = 0; x < size.x; x++)
            {
                for (int y = 0; y < size.y; y++)
                {
                    var cell = Game.ctx.board.grid.FindGridCellOrNull(origin.Add(x, y));
                    // Footprint cells that fall outside the grid come back null and are skipped.
                    if (cell != null) { fn(cell); }
                }
            }
        }
    }
}
