namespace Game.Screens {

// The game state that loads a saved game in place of the running session
public class GSLoadGame {
   public readonly string saveid;

   public GSLoadGame(string saveid) {
      this.saveid = saveid;
   }

   public void Enter() {
      Game.instance.StartSession(Game.serv.saveload.LoadGame(saveid));
   }
}

}
