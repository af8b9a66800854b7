using System.Collections.Generic;
using System;
using Game.Session.Entities.Components;

namespace Game.Session.Entities.Config
{
    /// <summary>
    /// Config paired with TrashComponent; removehours defaults to one hour.
    /// </summary>
    public class TrashConfig : BaseConfig
    {
        public List<string> animations; // random animation to pick for trash entity
        public float removehours = 1; // hours until trash dissappears
        public string locname;
        public override Type GetComponentType() => typeof(TrashComponent);
    }
}
