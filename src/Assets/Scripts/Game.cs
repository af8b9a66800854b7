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
   }

   private void OnDestroy() {
      ctx?.Release();
      ctx = null;
   }

   public void ReclaimMemoryAsync(bool recursive, float delay) {
      throw new System.NotImplementedException();
   }
}

}
