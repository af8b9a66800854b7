/*
 * Data kept in one saved game: the scenario it started from, the clock, cash, token counts, each
 * entity as a template name with its data, and the board's saved table.
 */
using System.Collections;
using System.Collections.Generic;
using Game.Session.Entities.Data;
using Game.Session.Sim;

namespace Game.Services.Filesystem {

public class SavedEntity {
   public string template;
   public EntityData data;
}

// One saved game: <persistentDataPath>/Saves/<id>.save
public class SaveFile {
   public string id;
   public ScenarioDefinition scenario;
   public float clock;
   public Money cash;
   public Dictionary<TokenType, int> tokens;
   public List<SavedEntity> entities = new List<SavedEntity>();
   public Hashtable board;
}

}
