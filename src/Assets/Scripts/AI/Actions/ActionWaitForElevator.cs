/*
 * Waits at an elevator: on start it takes the path data of the grid entity at the agent's cell and
 * sets its open request, then succeeds on the first update that finds that door open.
 */
using Game.Session.Entities.Data;

namespace Game.AI.Actions
{
    // Asks the elevator at the agent's cell to open its door, and waits until it is open
    public class ActionWaitForElevator : GameAction
    {
        private readonly bool _entering;
        private PathData _door;

        public ActionWaitForElevator(bool entering)
        {
            _entering = entering;
        }

        public override GameAction Clone()
        {
            return new ActionWaitForElevator(_entering);
        }

        internal override void OnStarted()
        {
            base.OnStarted();
            _door = Game.ctx.board.grid.FindEntityOrNull(agent.data.placement.gridpos)?.data.path;
            // No entity at the cell, or one without path data, fails the action at once.
            if (_door == null)
            {
                Stop(false);
                return;
            }
            _door.openrequested = true;
        }

        internal override void OnUpdate()
        {
            base.OnUpdate();
            if (_door.open)
            {
                Stop(true);
            }
        }
    }
}
