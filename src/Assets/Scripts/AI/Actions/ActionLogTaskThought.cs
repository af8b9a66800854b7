using Game.Session.Entities.Data;

namespace Game.AI.Actions
{
    public class ActionLogTaskThought : GameAction
    {
        public float valence;

        public ActionLogTaskThought()
        {
        }

        public override GameAction Clone()
        {
            return new ActionLogTaskThought { valence = valence };
        }

        internal override void OnStarted()
        {
            base.OnStarted();
            // Must run inside a GameScript, because the script's task name picks the thought. A
            // valence of exactly 0 counts as positive.
            PeepThought thought = FindThought((Script as GameScript).task, valence >= 0f);
            ActionLogThought.AddThought(context.agent, thought, valence);
            Stop(true);
        }

        /// <summary>
        /// Every task needs an entry in both switches. The after-event tasks map to Noop on
        /// purpose; any unlisted task also gets Noop but logs a warning.
        /// </summary>
        private PeepThought FindThought(string task, bool positive)
        {
            if (positive) {
                switch (task) {
                    case "go-get-coffee":
                        return PeepThought.FindCoffeeOK;
                    case "go-get-breakfast":
                        return PeepThought.FindBreakfastOK;
                    case "go-get-lunch":
                        return PeepThought.FindLunchOK;
                    case "go-get-dinner":
                        return PeepThought.FindDinnerOK;
                    case "go-get-drink":
                        return PeepThought.FindBarOK;
                    case "go-visit-retail":
                        return PeepThought.VisitRetailOK;
                    case "go-visit-casino":
                        return PeepThought.VisitCasinoOK;
                    case "go-visit-restaurant-afterevent":
                        return PeepThought.Noop;
                    case "go-visit-casino-afterevent":
                        return PeepThought.Noop;
                    case "go-visit-retail-afterevent":
                        return PeepThought.Noop;
                    case "go-visit-pub-afterevent":
                        return PeepThought.Noop;
                }
            } else {
                switch (task) {
                    case "go-get-coffee":
                        return PeepThought.FindCoffeeFail;
                    case "go-get-breakfast":
                        return PeepThought.FindBreakfastFail;
                    case "go-get-lunch":
                        return PeepThought.FindLunchFail;
                    case "go-get-dinner":
                        return PeepThought.FindDinnerFail;
                    case "go-get-drink":
                        return PeepThought.FindBarFail;
                    case "go-visit-retail":
                        return PeepThought.VisitRetailFail;
                    case "go-visit-casino":
                        return PeepThought.VisitCasinoFail;
                    case "go-visit-restaurant-afterevent":
                        return PeepThought.Noop;
                    case "go-visit-casino-afterevent":
                        return PeepThought.Noop;
                    case "go-visit-retail-afterevent":
                        return PeepThought.Noop;
                    case "go-visit-pub-afterevent":
                        return PeepThought.Noop;
                }
            }
            Logger.Warning("Called action-log-task-thought from unexpected task " + task);
            return PeepThought.Noop;
        }
    }
}
