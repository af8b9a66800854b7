/*
 * Each IKeyboardHandler supplies a KeyboardHandler with a priority, a fallthrough rule and, in the
 * basic kind, key bindings. KeyboardService keeps handlers sorted by priority and each frame runs
 * them in that order, stopping after the first whose fallthrough is Never. A Pressed binding fires
 * on the frame the key goes down, a Held binding on every frame it is down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Services.Input {

public interface IKeyboardHandler {
   KeyboardHandler GetKeyHandler();
}

public class KeyInput {
   public enum PressType { Pressed, Held }

   public KeyCode key;
   public Action action;
   public PressType type;

   public KeyInput(KeyCode key, Action action, PressType type) {
      this.key = key;
      this.action = action;
      this.type = type;
   }

   public bool IsActive => type == PressType.Pressed ? UnityEngine.Input.GetKeyDown(key) : UnityEngine.Input.GetKey(key);
}

public abstract class KeyboardHandler {
   public enum Priority { Base, Dialog, HighestModalDialog }
   public enum Fallthrough { Always, Never }

   public Priority priority;
   public Fallthrough fallthrough;

   // runs the actions of this frame's keys
   public abstract void HandleKeys();
}

public class BasicKeyboardHandler : KeyboardHandler {
   private readonly List<KeyInput> _keys;

   public BasicKeyboardHandler(Priority priority, List<KeyInput> keys, Fallthrough fallthrough) {
      this.priority = priority;
      this.fallthrough = fallthrough;
      _keys = keys;
   }

   public override void HandleKeys() {
      // Loops over a copy, so an action may change the list, for instance through Reset, during
      // the loop.
      foreach (var key in _keys.ToArray()) {
         if (key.IsActive) {
            key.action();
         }
      }
   }

   public void Reset() {
      _keys.Clear();
   }
}

// Handlers by priority; the newest of equal priority comes first
public class KeyboardService {
   private readonly List<IKeyboardHandler> _handlers = new List<IKeyboardHandler>();

   public void PushHandler(IKeyboardHandler handler) {
      var priority = handler.GetKeyHandler().priority;
      // Inserts before the first handler of equal or lower priority, so higher priorities stay in
      // front and a new handler goes ahead of older ones of its priority: pushing a Dialog onto
      // [Dialog, Base] gives [new Dialog, Dialog, Base].
      int i = _handlers.FindIndex(h => h.GetKeyHandler().priority <= priority);
      _handlers.Insert(i < 0 ? _handlers.Count : i, handler);
   }

   public void RemoveHandler(IKeyboardHandler handler) {
      _handlers.Remove(handler);
   }

   public void Update() {
      // Loops over a copy, so handlers pushed or removed by an action are first seen on the next
      // frame.
      foreach (var handler in _handlers.ToArray()) {
         var keys = handler.GetKeyHandler();
         if (keys == null) {
            continue;
         }
         keys.HandleKeys();
         if (keys.fallthrough == KeyboardHandler.Fallthrough.Never) {
            break;
         }
      }
   }
}

}
