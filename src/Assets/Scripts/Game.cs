using System;
using Game.Services;
using Game.Session;
using MideTra.Utils;
using UnityEngine;

namespace Game {

// The scene's start class: makes the services, then runs a session on the scenario
public class Game : MonoBehaviour {
   public static SessionContext ctx { get; internal set; }
   public static ServiceLocator serv { get; private set; }
   public static Game instance { get; private set; }
   private float _reclaimIn = -1f;
   private bool _reclaimRecursive;

   private void Awake() {
      instance = this;
      serv = new ServiceLocator();
      serv.Initialize();
   }

   private void Start() {
      var scenario = ResourceUtil.LoadParseAndDeserialize<ScenarioDefinition>("Scenario", ResourceType.JSONFile);
      ctx = new SessionContext(scenario);
      ctx.Initialize();
      var lot = scenario.lot;
      serv.camera.CenterOn(ctx.board.grid.GridPosFToWorldPos(new Session.Board.GridPosF(lot.x * 0.5f, lot.y * 0.5f)));
      ctx.StartNew();
   }

   private void Update() {
      serv.Update();
      ctx?.Update();
      if (_reclaimIn >= 0f && (_reclaimIn -= Time.deltaTime) < 0f) {
         Resources.UnloadUnusedAssets();
         GC.Collect();
         if (_reclaimRecursive) {
            GC.WaitForPendingFinalizers();
            GC.Collect();
         }
      }
   }

   private void OnDestroy() {
      ctx?.Release();
      ctx = null;
   }

   // unloads unused assets and collects garbage once the delay has passed
   public void ReclaimMemoryAsync(bool recursive, float delay) {
      _reclaimIn = delay;
      _reclaimRecursive = recursive;
   }
}

}
