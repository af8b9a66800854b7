namespace Game.Session {

// A part of a manager, initialized and released by it
public abstract class SubManager<M> {
   public M manager { get; private set; }

   public virtual void Initialize(M manager) {
      this.manager = manager;
   }

   public virtual void Release() {
      manager = default(M);
   }
}

}
