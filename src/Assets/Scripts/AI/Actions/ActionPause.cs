/*
 * A script action that adds up simulation time, not frame time, and succeeds once the total
 * reaches the requested seconds; a clone copies only the duration.
 */
namespace Game.AI.Actions
{
    // Waits the given sim seconds
    public class ActionPause : GameAction
    {
        private readonly float _seconds;
        private float _waited;

        public ActionPause(float seconds)
        {
            _seconds = seconds;
        }

        public override GameAction Clone()
        {
            return new ActionPause(_seconds);
        }

        internal override void OnUpdate()
        {
            base.OnUpdate();
            _waited += Game.ctx.clock.deltaTimeSim;
            // With a duration of 0 or less the first update already stops it.
            if (_waited >= _seconds)
            {
                Stop(true);
            }
        }
    }
}
