/*
 * Loads a fixed table of built-in materials and sprite atlases from Unity Resources when the
 * session starts, keyed by MaterialName, and answers lookups from renderers. Each loaded material
 * is kept beside a copy whose _Color can be tinted for every material at once. A missing material
 * falls back to a placeholder built from the mods material with a blank 8x8 texture; a missing
 * atlas or sprite yields null with a warning. The class also owns the pool of AnimationState
 * objects. Initialize must run before any lookup, and Release destroys only the objects this class
 * created.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Game.Entities.Config;
using Game.Util;
using MideTra.Utils;

using BoardManager = Game.Session.Board.BoardManager;

namespace Game.Session.Assets {

/// <summary>
/// Equality and hashing use the enum's integer value. Both dictionaries keyed by MaterialName are
/// built with this comparer.
/// </summary>
public class MaterialNameComparer : IEqualityComparer<MaterialName> {
   public bool Equals(MaterialName x, MaterialName y) {
      return x == y;
   }

   public int GetHashCode(MaterialName obj) {
      return (int)obj;
   }
}

/// <summary>
/// standard is the asset as loaded from Resources. recolored is a copy made in LoadBuiltins, which
/// SetRecoloringMaterials tints.
/// </summary>
class MaterialPair {
   public Material standard, recolored;
   public Material Get(bool recoloring) {
      return recoloring ? recolored : standard;
   }
}


public class MaterialManager : BaseManager {
   /// <summary>
   /// Table of built-in assets. material and atlasjson are Resources paths. scale and zrandgroup
   /// are copied onto the loaded Atlas, and scale divides frame sizes in AnimationState. Entries
   /// that leave scale or zrandgroup unset get ResourceConfig's default. Backdrop and
   /// BackdropBuildings name the same atlas JSON, so that file is loaded once for each of the two
   /// keys.
   /// </summary>
   private static Dictionary<MaterialName, ResourceConfig> BUILTIN_ATLASES =
         new Dictionary<MaterialName, ResourceConfig>(new MaterialNameComparer()) {
               { MaterialName.HDCom, new ResourceConfig() {
                                       material = "HDComMaterial",
                                       atlasjson = "HDCom_Config",
                                       scale = 2,
                                    }},
               { MaterialName.HDRes, new ResourceConfig() {
                                       material = "HDResMaterial",
                                       atlasjson = "HDRes_Config",
                                       scale = 2,
                                    }},
               { MaterialName.HDHotels, new ResourceConfig() {
                                       material = "HDHotelsMaterial",
                                       atlasjson = "HDHotels_Config",
                                       scale = 2,
                                    }},
               { MaterialName.HDEvents, new ResourceConfig() {
                                       material = "HDEventsMaterial",
                                       atlasjson = "HDEvents_Config",
                                       scale = 2,
                                    }},
               { MaterialName.HDGrime, new ResourceConfig() {
                                       material = "HDGrimeMaterial",
                                       atlasjson = "HDGrime_Config",
                                       scale = 2,
                                    }},
               { MaterialName.HDWalls, new ResourceConfig() {
                                       material = "HDWallsMaterial",
                                       atlasjson = "HDWalls_Config",
                                       scale = 2,
                                       zrandgroup = 1,
                                    }},
               { MaterialName.HDDecos, new ResourceConfig() {
                                       material = "HDDecosMaterial",
                                       atlasjson = "HDDecos_Config",
                                       scale = 2,
                                       zrandgroup = 2,
                                    }},
               { MaterialName.HDPeeps, new ResourceConfig() {
                                       material = "HDPeepsMaterial",
                                       atlasjson = "HDPeeps_Config",
                                       scale = 2,
                                       zrandgroup = 1,
                                    }},
               { MaterialName.HDPeepsRes, new ResourceConfig() {
                                       material = "HDPeepsResMaterial",
                                       atlasjson = "HDPeepsRes_Config",
                                       scale = 2,
                                       zrandgroup = 2,
                                    }},
               { MaterialName.HDPeepsHotels, new ResourceConfig() {
                                       material = "HDPeepsHotelsMaterial",
                                       atlasjson = "HDPeepsHotels_Config",
                                       scale = 2,
                                       zrandgroup = 2,
                                    }},
               { MaterialName.HDPeepsHotelsVIP, new ResourceConfig() {
                                       material = "HDPeepsHotelsVIPMaterial",
                                       atlasjson = "HDPeepsHotelsVIP_Config",
                                       scale = 2,
                                       zrandgroup = 2,
                                    }},
               { MaterialName.HDTwoFloors, new ResourceConfig() {
                                       material = "HDTwoFloorsMaterial",
                                       atlasjson = "HDTwoFloors_Config",
                                       scale = 2,
                                    }},
               { MaterialName.HDServices, new ResourceConfig() {
                                       material = "HDServicesMaterial",
                                       atlasjson = "HDServices_Config",
                                       scale = 2,
                                    }},
               { MaterialName.Backdrop, new ResourceConfig() {
                                       material = "BackdropsMaterial",
                                       atlasjson = "Backdrops_Config",
                                       scale = 2,
                                    }},
               { MaterialName.BackdropBuildings, new ResourceConfig() {
                                       material = "BackdropBuildingsMaterial",
                                       atlasjson = "Backdrops_Config",
                                       scale = 2,
                                    }},
               { MaterialName.BackdropBuildingsEP1, new ResourceConfig() {
                                       material = "BackdropBuildingsEP1Material",
                                       atlasjson = "BackdropsEP1_Config",
                                       scale = 2,
                                    }},
               { MaterialName.Sky, new ResourceConfig() {
                                       material = "SkyMaterial",
                                       atlasjson = "Sky_Config",
                                    }},

      };                            
   /// <summary>
   /// Created in Initialize, then released and set to null in Release, so it must not be used after
   /// Release.
   /// </summary>
   public ObjectPool<AnimationState> animStates;

   /// <summary>
   /// Holds only the keys whose material actually loaded. A key that is absent here makes
   /// GetMaterial return the fallback.
   /// </summary>
   private Dictionary<MaterialName, MaterialPair> _materials;
   private Dictionary<MaterialName, Atlas>    _atlases;
   private Material                           _fallbackMaterial;
   private const string MODS_MATERIAL_PREFAB = "Mods Material";
   public MaterialManager() {}

   public override List<Type> GetManagerDependencies() {
      return new List<Type>();
   }

   /// <summary>The Initialization function goes here. Override it for our classes</summary>
   /// <param name="ctx">The SessionContext to pull dependency managers from.</param>
   public override void Initialize(SessionContext ctx) {
      // base.Initialize runs first so ctx is set and the dependency check (empty here) passes
      // before any loading.
      base.Initialize(ctx);
      _materials = new Dictionary<MaterialName, MaterialPair>(new MaterialNameComparer());
      _atlases = new Dictionary<MaterialName, Atlas>(new MaterialNameComparer());
      animStates = new ObjectPool<AnimationState>();
      animStates.Initialize();
      // The fallback is built before LoadBuiltins, so it exists for any lookup that misses.
      InitializeFallbackAssets(ref _fallbackMaterial);
      LoadBuiltins();
   }

   public override void Release() {
      // The texture is read from the material and destroyed before the material itself, because
      // both were created in InitializeFallbackAssets.
      UnityEngine.Object.Destroy(_fallbackMaterial.mainTexture);
      UnityEngine.Object.Destroy(_fallbackMaterial);
      _fallbackMaterial = null;
      animStates.Release();
      animStates = null;
      // Only the recolored copies are destroyed. The standard materials came from Resources.Load
      // and are not owned here.
      foreach (var pair in _materials.Values) {
         UnityEngine.Object.Destroy(pair.recolored);
      }
      _materials.Clear();
      _atlases.Clear();
      base.Release();
   }

   private void LoadBuiltins() {
      foreach (var kvp in BUILTIN_ATLASES) {
         var key = kvp.Key;
         var val = kvp.Value;
         // Entries tied to a purchasable pack are skipped unless the IAP handler reports the pack
         // as owned. Entries whose pack is Default always load.
         if (val.pack != IAPType.Default && !Game.serv.iap.handler.IsOwned(val.pack)) {
            // Don't attempt to load unowned assets
            continue;
         }
         if (val.material != null) {
            var mat = Resources.Load(val.material) as Material;
            if (mat != null) {
               // Copying the material means tinting the copy leaves the shared asset untouched.
               // The name suffix tells the two apart.
               var recoloredmat = new Material(mat);
               recoloredmat.name += "(recolored)";
               _materials[key] = new MaterialPair
               {
                  standard = mat,
                  recolored = recoloredmat
               };
            } else {
               // A failed load only logs. The key stays absent and later lookups fall back.
               Logger.Error("Failed to load material: " + key);
            }
         }
         if (val.atlasjson != null) {
            var atlas = ResourceUtil.LoadParseAndDeserialize<Atlas>(val.atlasjson, ResourceType.JSONFile);
            if (atlas != null) {
               // scale and zrandgroup come from the table above and overwrite whatever the JSON
               // produced.
               atlas.scale = val.scale;
               atlas.zrandgroup = val.zrandgroup;
               _atlases[key] = atlas;
            } else {
               Logger.Error("Failed to load atlas: " + key);
            }
         }
      }
   }

   /// <summary>
   /// spritename is used only in the warning text. recoloring chooses between the pair's two
   /// materials.
   /// </summary>
   public Material GetMaterial(MaterialName name, string spritename, bool recoloring) {
      var matpair = DictionaryUtil.FindOrNull(_materials, name);
      Material mat = null;

      if (matpair != null) mat = matpair.Get(recoloring);
      else {
         Logger.Warning("Can't find material named " + name + "/" + spritename);
         mat = _fallbackMaterial;
      }
      
      return mat;
   }

   /// <summary>
   /// Returns null when the atlas is missing or was skipped as unowned. Callers must check for
   /// null.
   /// </summary>
   public Atlas GetAtlas(MaterialName name, string spritename) {
      var atlas = DictionaryUtil.FindOrNull(_atlases, name);
      if (atlas == null) {
         Logger.Warning("Can't find atlas named " + name + "/" + spritename);
      }
      return atlas; // Will return null if not found
   }

   public SpriteDefinition GetSprite(MaterialName atlasname, string spritename) {
      var atlas = GetAtlas(atlasname, spritename); // Lookup the atlas
      // Returns null when either the atlas or the named frame is missing. Each miss logs its own
      // warning.
      return atlas == null ? null : DictionaryUtil.FindOrWarn(atlas.frames, spritename, "Can't find sprite named");
   }

   private void InitializeFallbackAssets(ref Material material) {
      // An 8x8 RGBA32 texture without mipmaps; its pixels are never set here.
      var texture = new Texture2D(8, 8, TextureFormat.RGBA32, false);
      var modsmat = Resources.Load(MODS_MATERIAL_PREFAB) as Material;
      material = new Material(modsmat);
      material.mainTexture = texture;
   }

   /// <summary>
   /// Tints every recolored copy and leaves the standard materials alone. Only renderers that were
   /// given GetMaterial(..., true) show the color.
   /// </summary>
   public void SetRecoloringMaterials(Color c) {
      foreach (var kvp in _materials) {
         var mat = kvp.Value.recolored;
         mat.SetColor("_Color", c);
      }
   }
}

}
