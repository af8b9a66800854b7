// Replacement for the maker's MideTra utility library (not their code): only the members the game calls.
using System.Collections.Generic;

namespace MideTra.AI {

// One step of a script: started once, updated each frame until it stops.
public abstract class Action {
   public Script Script { get; internal set; }
   public bool IsStarted { get; private set; }
   public bool IsStopped { get; private set; }
   public bool Succeeded { get; private set; }

   protected abstract void Started();
   protected abstract void Updated();

   internal void RunStart() {
      IsStarted = true;
      Started();
   }

   internal void RunUpdate() { Updated(); }

   public virtual void Stop(bool success) {
      IsStopped = true;
      Succeeded = success;
   }
}

// Runs its actions in order; a failed action ends it.
public class Script {
   public readonly List<Action> actions = new List<Action>();
   private int _index;

   public bool IsDone { get; private set; }
   public bool Succeeded { get; private set; }
   public Action Current => _index < actions.Count ? actions[_index] : null;

   public Script(IEnumerable<Action> actions) {
      this.actions.AddRange(actions);
      foreach (var a in this.actions) { a.Script = this; }
   }

   // puts the actions right after the running one
   public void InterruptWithActions(List<Action> list) {
      foreach (var a in list) { a.Script = this; }
      actions.InsertRange(_index + 1, list);
   }

   public void Update() {
      while (!IsDone) {
         var action = Current;
         if (action == null) {
            Finish(true);
            return;
         }
         if (!action.IsStarted) {
            action.RunStart();
         } else if (!action.IsStopped) {
            action.RunUpdate();
         }
         if (!action.IsStopped) {
            return;
         }
         if (!action.Succeeded) {
            Finish(false);
            return;
         }
         _index++;
      }
   }

   // runs these actions from now on, in place of the rest
   protected void Replace(IEnumerable<Action> list) {
      actions.Clear();
      actions.AddRange(list);
      foreach (var a in actions) { a.Script = this; }
      _index = 0;
   }

   public void Stop() {
      if (!IsDone) { Finish(false); }
   }

   protected virtual void Finish(bool success) {
      IsDone = true;
      Succeeded = success;
   }
}

}
