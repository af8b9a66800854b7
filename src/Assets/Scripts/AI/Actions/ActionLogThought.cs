/*
 * Records a thought with a valence on a peep and applies its side effects. The peep's workplace
 * satisfaction is refreshed, and hotel guests are reported to the hotel system. A one-time hint
 * fires when happiness drops to the bad threshold, and negative thoughts raise a flyout over the
 * peep. The action form logs its configured thought and ends at once; hotel check-in calls the
 * static AddThought directly.
 */
using Game.Services;
using Game.Session.Board;
using Game.Session.Entities;
using Game.Session.Entities.Config;
using Game.Session.Entities.Data;
using Game.UI.Session;
using Game.UI.Session.Ada;
using Game.UI.Session.Flyouts;
using UnityEngine;

namespace Game.AI.Actions
{

    public class ActionLogThought : GameAction
    {
        public PeepThought thought;
        public float valence;

        public ActionLogThought()
        {
        }

        public override GameAction Clone()
        {
            return new ActionLogThought { thought = this.thought, valence = this.valence };
        }

        internal override void OnStarted()
        {
            base.OnStarted();
            AddThought(context.agent, thought, valence);
            Stop(true);
        }

        public static void AddThought(Entity agent, PeepThought thought, float valence)
        {
            // The force-happy cheat replaces every valence with 1, so no thought counts as
            // negative and no flyout appears.
            if (Game.serv.globals.settings.cheats.forcehappy) {
                valence = 1;
            }

            PeepData peep = agent.data.peep;
            // Happiness is sampled before and after AddThought so that a crossing of the bad
            // threshold can be detected.
            float prev = peep.happiness.current;

            peep.AddThought(thought, valence);
            Entity work = agent.components.peep.FindWorkplace();
            if (work != null) {
                work.components.unit.UpdateSatisfaction(true);
            }

            if (agent.config.peep.isHotelGuest) {
                Game.ctx.sim.hotel.OnHotelGuestLoggedThought(agent, thought, valence);
            }

            float cur = peep.happiness.current;
            // Fires only on a downward crossing: going from above the threshold to at or below it
            // triggers the hint, while a peep already at or below it does not.
            if (prev > PeepConstants.HappinessBad && cur <= PeepConstants.HappinessBad) {
                OneTimeHintUtil.ShowHint("hints.peep.upset",
                                         () => {
                                             AdaReport.Show(AdaReport.Type.PeepFeedback);
                                         });
            }

            if (valence < 0f) {
                // The flyout is raised half a cell above the sprite's animation position.
                WorldPos showpos = (WorldPos)agent.components.sprite.GetAnimationPosition();
                showpos.y += Grid.CELLSIZE.y * 0.5f;
                Game.ctx.hud.flyouts.MakeSimpleTextFlyout(showpos, Loc.Get("ui.peep.flyout"), Color.white, 1f, 30f);

                // Stair and escalator complaints also point a one-time hint at the peep's grid
                // cell.
                if (thought == PeepThought.TooManyStairs || thought == PeepThought.TooManyEscalators) {
                    OneTimeHintUtil.ShowHint("hints.peep.stairs", agent.components.placement.GetGridPosition());
                }
            }
        }
    }
}
