/*
 * Stores each saved game as JSON in id.save, with a PNG screenshot in id.png beside it, in a Saves
 * folder under Unity's persistent data path.
 */
using System.Collections.Generic;
using System.IO;
using Game.Services.Filesystem;
using Newtonsoft.Json;
using UnityEngine;

namespace Game.Services {

// Saved games and their screenshots under <persistentDataPath>/Saves
public class SaveLoadService {
   private static string Folder => Path.Combine(Application.persistentDataPath, "Saves");

   private static string PathOf(string saveid, string ext) => Path.Combine(Folder, saveid + ext);

   public IEnumerable<FileInfo> GetSaveFiles() {
      // With no folder yet, an empty list is returned instead of an exception.
      return Directory.Exists(Folder) ? new DirectoryInfo(Folder).GetFiles("*.save") : new FileInfo[0];
   }

   public bool GameExists(string saveid) => File.Exists(PathOf(saveid, ".save"));

   public void SaveGame(SaveFile file, byte[] screenshot) {
      // Creates the folder on the first save; it does nothing when the folder already exists.
      Directory.CreateDirectory(Folder);
      File.WriteAllText(PathOf(file.id, ".save"), JsonConvert.SerializeObject(file));
      File.WriteAllBytes(PathOf(file.id, ".png"), screenshot);
   }

   public SaveFile LoadGame(string saveid) {
      return JsonConvert.DeserializeObject<SaveFile>(File.ReadAllText(PathOf(saveid, ".save")));
   }

   public void DeleteGame(string saveid) {
      File.Delete(PathOf(saveid, ".save"));
      File.Delete(PathOf(saveid, ".png"));
   }

   public Texture2D LoadScreenshot(string saveid) {
      string path = PathOf(saveid, ".png");
      if (!File.Exists(path)) {
         return null;
      }
      // The 0 by 0 size is only a start; LoadImage resizes the texture to the PNG's own size.
      var texture = new Texture2D(0, 0);
      texture.LoadImage(File.ReadAllBytes(path));
      return texture;
   }
}

}
