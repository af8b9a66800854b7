/*
 * Config for the vending component: its maximum distance is a game-state modifier.
 */
using Game.Systems.Values;
using Game.Session.Entities.Components;
using System;

namespace Game.Session.Entities.Config
{
    public class VendingConfig : BaseConfig
    {
        public GameStateModifierConfig maxdistance = new GameStateModifierConfig();
        public override Type GetComponentType() => typeof(VendingComponent);
    }
}
