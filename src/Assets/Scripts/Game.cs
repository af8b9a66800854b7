/*
 * Builds the long-lived services once in Awake, then in Start registers F5 and F9 save and load
 * popups as the base keyboard handler and starts a new game on the scenario. Each frame it updates
 * the services, turns a left click outside the UI into a board selection, updates the session, and
 * runs any pending memory reclaim. StartSession releases the previous session before making the
 * next, so the static ctx refers to one session at a time.
 */
using System;
using System.Collections.Generic;
using Game.Services;
using Game.Services.Filesystem;
using Game.Services.Input;
using Game.Session;
using Game.UI.Popups;
using MideTra.Utils;
using UnityEngine;

namespace Game {

// The scene's start class: makes the services, then runs a session on the scenario
public class Game : MonoBehaviour, IKeyboardHandler {
   public static SessionContext ctx { get; internal set; }
   public static ServiceLocator serv { get; private set; }
   public static Game instance { get; private set; }
   /// <summary>
   /// Seconds until the reclaim runs; any negative value means none is pending, so -1 disables it
   /// at start.
   /// </summary>
   private float _reclaimIn = -1f;
   private bool _reclaimRecursive;
   private BasicKeyboardHandler _keys;

   private void Awake() {
      instance = this;
      serv = new ServiceLocator();
      serv.Initialize();
   }

   private void Start() {
      _keys = new BasicKeyboardHandler(KeyboardHandler.Priority.Base, new List<KeyInput> {
         new KeyInput(KeyCode.F5, () => serv.dialogs.AddPopup(new SaveLoadPopup(LoadSaveOperation.Save)), KeyInput.PressType.Pressed),
         new KeyInput(KeyCode.F9, () => serv.dialogs.AddPopup(new SaveLoadPopup(LoadSaveOperation.Load)), KeyInput.PressType.Pressed),
      }, KeyboardHandler.Fallthrough.Always);
      serv.keyboard.PushHandler(this);
      StartSession(null);
   }

   public KeyboardHandler GetKeyHandler() => _keys;

   // replaces the running session by a new game on the scenario, or by the saved game
   public void StartSession(SaveFile file) {
      ctx?.Release();
      var scenario = file != null ? file.scenario : ResourceUtil.LoadParseAndDeserialize<ScenarioDefinition>("Scenario", ResourceType.JSONFile);
      ctx = new SessionContext(scenario);
      ctx.Initialize();
      var lot = scenario.lot;
      // Centres the camera on the middle of the lot: a 20 by 10 lot is centred on grid position
      // (10, 5).
      serv.camera.CenterOn(ctx.board.grid.GridPosFToWorldPos(new Session.Board.GridPosF(lot.x * 0.5f, lot.y * 0.5f)));
      if (file != null) {
         ctx.Restore(file);
      } else {
         ctx.StartNew();
      }
   }

   private void Update() {
      serv.Update();
      if (ctx != null && Input.GetMouseButtonDown(0) && !Util.UIUtil.IsInputOverUI) {
         var grid = ctx.board.grid;
         var world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
         ctx.board.DoSelect(grid.FindEntityOrNull(grid.WorldPosToGridPos((Session.Board.WorldPos)world)));
      }
      ctx?.Update();
      // Counts down by frame time and fires once when it drops below zero, then stays negative
      // until ReclaimMemoryAsync is called again.
      if (_reclaimIn >= 0f && (_reclaimIn -= Time.deltaTime) < 0f) {
         Resources.UnloadUnusedAssets();
         GC.Collect();
         // The recursive form collects a second time after finalizers have run, so objects they
         // released are also collected.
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
