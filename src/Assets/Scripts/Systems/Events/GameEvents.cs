/*
 * Keeps listeners per event type. SendImmediate dispatches at once, while Send queues an event
 * until the next Update, which SessionContext.Update calls each frame. Dispatch runs over a
 * snapshot of the listeners, so handlers may add or remove listeners while it runs.
 */
using System;
using System.Collections.Generic;
using Game.Session.Board;

namespace Game.Systems.Events {

public enum GameEventType {
   GameStartedFinishedLoading,
   GameStartedWithoutLoading,
   EntityBeforeDestroyedByPlayer,
   EntityAfterDestroyedByPlayer,
}

public class GameEvent {
   public GameEventType type;
   public int entityid;
   public GridPos? gridpos;
   public string template;
}

// Game event dispatch: immediate, or queued until the next update
public class GameEvents {
   private readonly Dictionary<GameEventType, List<Action<GameEvent>>> _listeners = new Dictionary<GameEventType, List<Action<GameEvent>>>();
   private readonly List<GameEvent> _queue = new List<GameEvent>();

   public void AddListener(GameEventType type, Action<GameEvent> handler) {
      List<Action<GameEvent>> list;
      if (!_listeners.TryGetValue(type, out list)) {
         _listeners[type] = list = new List<Action<GameEvent>>();
      }
      // Adding the same handler twice makes it run twice; RemoveListener removes one occurrence at
      // a time.
      list.Add(handler);
   }

   public void RemoveListener(GameEventType type, Action<GameEvent> handler) {
      List<Action<GameEvent>> list;
      if (_listeners.TryGetValue(type, out list)) {
         list.Remove(handler);
      }
   }

   public void SendImmediate(GameEventType type, int entityid = 0, GridPos? gridpos = null) {
      // Immediate events carry no template.
      Dispatch(new GameEvent { type = type, entityid = entityid, gridpos = gridpos });
   }

   public void Send(GameEventType type, int entityid, GridPos? gridpos, string template) {
      _queue.Add(new GameEvent { type = type, entityid = entityid, gridpos = gridpos, template = template });
   }

   public void Update() {
      // The queue is copied and cleared before dispatch, so events sent by handlers wait for the
      // next Update.
      var pending = _queue.ToArray();
      _queue.Clear();
      foreach (var gev in pending) {
         Dispatch(gev);
      }
   }

   private void Dispatch(GameEvent gev) {
      List<Action<GameEvent>> list;
      if (_listeners.TryGetValue(gev.type, out list)) {
         foreach (var handler in list.ToArray()) {
            handler(gev);
         }
      }
   }
}

}
