/*
 * An instant action that writes its text to the debug log only while schedule debugging is on.
 */
namespace Game.AI.Actions
{
    public class ActionDebugText : GameAction
    {
        public string text;

        public ActionDebugText() : this(string.Empty)
        {
        }

        public ActionDebugText(string text)
        {
            this.text = text;
        }

        public override GameAction Clone()
        {
            return new ActionDebugText { text = text };
        }

        internal override void OnStarted()
        {
            base.OnStarted();
            // Stop runs whether or not anything was logged, so this action never holds up its
            // script.
            if (Game.ctx.schedule.debug) { Logger.Debug(text); }
            Stop(true);
        }
    }
}
