using System.Collections.Generic;
using Game.Util;
using UnityEngine;

namespace Game.Session.Assets {

public enum LayoutType { Default }

public enum MaterialName {
   NONE,
   HDCom, HDRes, HDHotels, HDEvents, HDGrime, HDWalls, HDDecos,
   HDPeeps, HDPeepsRes, HDPeepsHotels, HDPeepsHotelsVIP, HDTwoFloors, HDServices,
   Backdrop, BackdropBuildings, BackdropBuildingsEP1, Sky,
}

public enum AnimationLayer {
   BackdropFar, BackdropClouds, BackdropBedrock, BackdropGround, BackdropRocks, BackdropPipe,
   RightEndcap, LotOverlay, EmptyFloor, LeftEndcap, Wallpaper, Grime, Worker, Deco, Border,
   Walker, Foreground, GridOverlay, MobileCursorBG, MobileCursor, FrontCloset, Pipes, Cursor,
}

// Where a builtin atlas's material and frame definitions are found
public class ResourceConfig {
   public string material;
   public string atlasjson;
   public float scale = 1;
   public int zrandgroup;
   public IAPType pack;
}

public struct SpriteFrame {
   public float x, y, w, h;
}

public class SpriteDefinition {
   public SpriteFrame frame;
}

public class Atlas {
   public float scale;
   public int zrandgroup;
   public Dictionary<string, SpriteDefinition> frames = new Dictionary<string, SpriteDefinition>();
}

// Plays a tenant's ambient sounds at its emitter; muted when no unit under the camera uses it
public class TenantRandomizer : MonoBehaviour {
   public bool muted { get; set; } = true;
}

}
