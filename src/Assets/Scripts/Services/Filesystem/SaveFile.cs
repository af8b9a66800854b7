namespace Game.Services.Filesystem {

// One saved game
public class SaveFile {
   public string id;
}

}
