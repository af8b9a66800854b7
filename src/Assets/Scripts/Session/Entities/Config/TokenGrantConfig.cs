/*
 * Config for token grants plus the happy and upset buzz probabilities; GetComponentType binds it
 * to TokenGrantComponent.
 */
using Game.Systems.Values;
using System;
using Game.Session.Entities.Components;
using System.Collections.Generic;

namespace Game.Session.Entities.Config
{
    public class TokenGrantConfig : BaseConfig
    {
        public List<SingleTokenGrant> tokengrants;
        public float happybuzzprob;
        public float upsetbuzzprob;
        public override Type GetComponentType() => typeof(TokenGrantComponent);
    }
}
