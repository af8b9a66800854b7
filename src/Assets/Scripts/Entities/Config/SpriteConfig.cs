/*
 * Describes how an entity's sprite is drawn. A SpriteConfig holds a default atlas and a list of
 * AnimationEntry items. Each entry names its sprite, frames, timing and layer. An entry's layer is
 * mapped to a depth value through the static depths table. FindAtlas lets an entry use its own
 * atlas or fall back to the owning SpriteConfig's atlas. AnimationLayerComparer keys that table by
 * the layer's integer value.
 */
using System.Collections.Generic;
using Game.Session.Assets;

namespace Game.Entities.Config
{
    public class AnimationLayerComparer : IEqualityComparer<AnimationLayer>
    {
        public bool Equals(AnimationLayer lhs, AnimationLayer rhs) => lhs == rhs;
        /// <summary>
        /// The hash is the layer's underlying integer value, so lookups need no default comparer.
        /// </summary>
        public int GetHashCode(AnimationLayer layer) => (int)layer;
    }

    public class AnimationEntry
    {
        public MaterialName atlas = MaterialName.NONE; // texture atlas
        public AnimationLayer layer = AnimationLayer.Wallpaper; // animation layer (Wallpaper, Worker, etc.)
        public int framecount = 1; // how many frames per animation
        public string img; // the name of the sprite to display
        public string mask;
        public float dx; // per animation dx shift
        public float dy;
        public float fps = 0; // animation frames how many per second
        public float playhours = 32767; // how long to play the animation in-game hours, 32767 means infinite
        public bool hflip; // en/dis-able horizontal flip etc.
        public bool emissive;

        /// <summary>
        /// The cache below fills on the first read of layerdepth. If layer changes after that first
        /// read, the cached depth does not change with it.
        /// </summary>
        private float _cachedLayer;
        private bool _hasCached;
        public float layerdepth
        {
            get 
            {
                if (!_hasCached) 
                {
                    // A layer that has no entry in depths makes this indexer throw
                    // KeyNotFoundException.
                    _cachedLayer = depths[layer];
                    _hasCached = true;
                }
                return _cachedLayer;
            }
        }

        /// <summary>
        /// Layers are ordered by these values: the backdrop layers are highest, the cursor is
        /// lowest, and MobileCursor, FrontCloset and Pipes share -50.
        /// </summary>
        public static readonly Dictionary<AnimationLayer, float> depths =
            new Dictionary<AnimationLayer, float>(new AnimationLayerComparer()) 
            {
                {AnimationLayer.BackdropFar, 500f},
                {AnimationLayer.BackdropClouds, 499f},

                {AnimationLayer.BackdropBedrock, 111f},
                {AnimationLayer.BackdropGround, 110f},
                {AnimationLayer.BackdropRocks, 109f},
                {AnimationLayer.BackdropPipe, 108f},

                {AnimationLayer.RightEndcap, 105f },
                
                {AnimationLayer.LotOverlay, 100f },
                {AnimationLayer.EmptyFloor, 90f },
                
                {AnimationLayer.LeftEndcap, 70f},

                {AnimationLayer.Wallpaper, 50f},
                {AnimationLayer.Grime, 45f},
            
                {AnimationLayer.Worker, 40f},
                {AnimationLayer.Deco, 30f},
                {AnimationLayer.Border, 25f},
                {AnimationLayer.Walker, 20f},
            
                {AnimationLayer.Foreground, 10f},
            
                {AnimationLayer.GridOverlay, 0},
                
                {AnimationLayer.MobileCursorBG, -45f},
                {AnimationLayer.MobileCursor, -50f},

                {AnimationLayer.FrontCloset, -50f},
            
                {AnimationLayer.Pipes, -50f},
            
                {AnimationLayer.Cursor, -100},
            };

        public static float FindDepth(AnimationLayer layer) => depths[layer];
        
        /// <summary>
        /// A value of 32767 or more counts as forever. The default playhours is therefore infinite.
        /// </summary>
        public bool IsPlayingForever => playhours >= 32767;
        /// <summary>
        /// Returns the entry's own atlas unless it is NONE. In that case it returns the sprite
        /// config's atlas.
        /// </summary>
        public MaterialName FindAtlas(SpriteConfig config) => atlas != MaterialName.NONE ? atlas : config.atlas;
    }
}

namespace Game.Entities.Config
{
    // How an entity is drawn: its atlas and its animations, the first one playing by default
    public class SpriteConfig
    {
        /// <summary>
        /// The fallback atlas for entries whose own atlas is NONE; see AnimationEntry.FindAtlas.
        /// </summary>
        public MaterialName atlas = MaterialName.NONE;
        public List<AnimationEntry> anims = new List<AnimationEntry>();
    }
}
