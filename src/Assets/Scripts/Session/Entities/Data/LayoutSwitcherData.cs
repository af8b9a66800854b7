/*
 * Stores a layout name and the current layout type, which starts at the sprite default.
 */
using Game.Session.Assets;

namespace Game.Session.Entities.Data
{
    public class LayoutSwitcherData
    {
        public string layoutname;
        public LayoutType currenttype = global::Game.Components.SpriteComponent.DEFAULT_LAYOUT;
    }
}
