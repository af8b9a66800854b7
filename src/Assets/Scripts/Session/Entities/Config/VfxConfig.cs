/*
 * Config for the VFX component: a dx and dy offset.
 */
using System;
using Game.Session.Entities.Components;

namespace Game.Session.Entities.Config
{
    public class VfxConfig : BaseConfig 
    {
        public float dx;
        public float dy;
        public override Type GetComponentType() => typeof(VfxComponent);
    }
} 
